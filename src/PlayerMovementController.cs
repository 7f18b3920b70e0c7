using UnityEngine;

// This script controls the player character's behavior. Each physics step,
// it examines the player's input and sets their velocity and acceleration
// accordingly.
//
// This one is based on "driving" around the map.
[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(PlayerStatus))]
public class PlayerMovementController : MonoBehaviour {
	
	// Pawn gets move input from a controller component
	public Vector2 MoveInput {get; set;}
	
	private PlayerStatus pstat;
	
	// Cruising speed
	public float BaseForwardSpeed;
	
	// Extra speed based on equipment or power-ups
	public float ForwardSpeedBonus;
	
	// Forward speed in low, medium, and high gears
	public float LowSpeed;
	public float MedSpeed;
	public float HighSpeed;
	
	// Vehicle acceleration (in speed units/second)
	public float Accel;
	
	// "Strength" of vehicle turning ability
	public float SteerSpeed;
	
	// Sideways movement if using special driving controls
	public float SteerThrust;
	
	// Time in seconds to fully steer at low speed
	public float TurnRampupTime;
	
	// Player manual gear change input
	private int throttle;
	
	// Player steering direction -1 through +1
	private int steer;
	
	// Juke input -1 through +1
	public int JukeInput;
	
	// Player shifting input
	public bool UpKeyDown;
	public bool DownKeyDown;
	public bool LeftKeyDown;
	public bool RightKeyDown;
	
	private float lastSteerIdleTime;

	// Use this for initialization
	void Start () {
		pstat = gameObject.GetComponent<PlayerStatus>();
	}
	
	// Update is called once per frame
	void Update () {
		// Input is sampled once per frame, and the forces from it are applied in FixedUpdate.
		SetThrottle();
		SetSteer();
	}
	
	// Physics update. Apply vehicle model forces here
	void FixedUpdate() {
		// Drives forward at constant cruise speed, then adds sideways thrust from steering.
		SimpleDrive();
		Turn();
	}

	/// <summary>
	/// Each press moves one gear and then clears its flag, so holding a key shifts only once. Up
	/// goes to 3 at most and jumps from reverse straight to 0. Down mirrors this and stops at -2.
	/// Up wins if both flags are set.
	/// </summary>
	private void SetThrottle() {
		if (UpKeyDown) {
			if (throttle < 0) {
				throttle = 0;
			} else {
				++throttle;
			}
			if (throttle > 3) {
				throttle = 3;
			}
			UpKeyDown = false;
		} else if (DownKeyDown) {
			if (throttle > 0) {
				throttle = 0;
			} else {
				--throttle;
			}
			if (throttle < -2) {
				throttle = -2;
			}
			DownKeyDown = false;
		}		
	}	
	
	private void SetSteer() {
		if (MoveInput.x == -1) {
			steer = -1;
		} else if (MoveInput.x == 1) {
			steer = 1;
		} else {
			steer = 0;
			// Marks when steering was last idle, so the turn ramp counts from the moment steering
			// starts.
			lastSteerIdleTime = Time.fixedTime;
		}
	}
	
	// Calculate the acceleration needed to maintain a fixed forward speed at a given gear
	private void ExploreDrive() {
		float targetForward = 0f;
		// Set target velocity and clamp the use of current velocity
		// based on maximum acceleration rate
		if (throttle == 1) {
			targetForward = LowSpeed;
		} else if (throttle == 2) {
			targetForward = MedSpeed;
		} else if (throttle == 3) {
			targetForward = HighSpeed;
		} else if (throttle == -1) {
			// Reverse gears run at 80% of the matching forward speed, so a LowSpeed of 10 gives
			// -8.
			targetForward = -LowSpeed * 0.8f;
		} else if (throttle == -2) {
			targetForward = -MedSpeed * 0.8f;
		}
		Vector2 deltaVel = (targetForward * (Vector2)transform.up.normalized) - rigidbody2D.velocity;
		
		float maxAccelStep = Accel * Time.fixedDeltaTime;
		
		// Slow down more quickly than speeding up
		// to avoid zipping around at the speed cap
		if (Vector2.Dot(rigidbody2D.velocity, deltaVel) < 0) {
			maxAccelStep *= 2;
		}
		
		// Caps each step's velocity change at Accel*dt. For example, an Accel of 20 and a dt of
		// 0.02 allow 0.4 per step.
		Vector2 cappedDeltaVel = (deltaVel.magnitude > maxAccelStep) ? deltaVel.normalized * maxAccelStep : deltaVel;
		
		Vector2 forceVec = (rigidbody2D.mass * cappedDeltaVel) / Time.fixedDeltaTime;
		rigidbody2D.AddForce(forceVec);
	}	
	
	private void ExploreTurn() {
		if (steer == 0) {
			return;
		}
		
		// steerScale rises from 0 to 1 over TurnRampupTime, and turnRate grows quadratically from
		// 0.3 to 1. Halfway through the ramp it gives 0.3+0.7*0.25=0.475.
		float steerScale = Mathf.Min(1, (Time.fixedTime - lastSteerIdleTime) / TurnRampupTime);
		float turnRate = 0.3f + 0.7f * steerScale * steerScale;
		// Positive steer (right) lowers the z angle, turning clockwise.
		float steerDelta = turnRate * SteerSpeed * -1 * steer * Time.fixedDeltaTime;
		transform.eulerAngles += new Vector3(0, 0, steerDelta);
	}
	

	
    private void ExploreJuke() {
		Vector2 forwardVelocity = ((Vector2)transform.right).normalized * Vector2.Dot(transform.right, rigidbody2D.velocity);
        Vector2 deltaVel = ((Vector2)transform.right).normalized * JukeInput * SteerThrust - forwardVelocity;

		Vector2 cappedDeltaVel = (deltaVel.magnitude > Accel) ? deltaVel.normalized * Accel : deltaVel;
        
		Vector2 forceVec = (rigidbody2D.mass * cappedDeltaVel) / Time.fixedDeltaTime;
        rigidbody2D.AddForce(forceVec);
    }
    
	private void Turn() {
		// Turn around based on steering input from player
		if (steer == 0) {
			return;
		}
		
		// Amount of extra turning the higher the speed
		// Accounts for circular steering effect, which could be realistic
		// since this is meant to be a helicopter game after all.
		// Set turnRate equal to, like, 0.5f to kill that effect.
		float steerScale = Mathf.Min(1, (Time.fixedTime - lastSteerIdleTime) / TurnRampupTime);
		float turnRate = 0.3f + 0.7f * steerScale * steerScale;
		Vector2 forwardVelocity = new Vector2(rigidbody2D.velocity.x, 0f);
		Vector2 deltaVel = new Vector2(turnRate * steer * SteerThrust, 0) - forwardVelocity;
		Vector2 forceVec = (rigidbody2D.mass * deltaVel) / Time.fixedDeltaTime;
		// The force is relative to the body, so steering pushes sideways from the current facing.
		rigidbody2D.AddRelativeForce(forceVec);
	}
	
	private void SimpleDrive() {
		float targetForward = BaseForwardSpeed;
		
		// Aims for full velocity along facing, which also cancels sideways drift within the accel
		// cap.
		Vector2 deltaVel = (targetForward * (Vector2)transform.up.normalized) - rigidbody2D.velocity;
		float maxAccelStep = Accel * Time.fixedDeltaTime;
		
		Vector2 cappedDeltaVel = (deltaVel.magnitude > maxAccelStep) ? deltaVel.normalized * maxAccelStep : deltaVel;
		
		Vector2 forceVec = (rigidbody2D.mass * cappedDeltaVel) / Time.fixedDeltaTime;
		rigidbody2D.AddForce(forceVec);
	}
	
	private void Walk() {
		// Top-down movement
		Vector2 targetVel = pstat.WalkingSpeed * MoveInput.normalized;
		Vector2 deltaVel = targetVel - rigidbody2D.velocity;
		Vector2 forceVec = (rigidbody2D.mass * deltaVel) / Time.fixedDeltaTime;
		rigidbody2D.AddForce(forceVec);
	}
}
