using UnityEngine;

public class SwingArmControl : MonoBehaviour {
	public Transform SwingArm;
	public float RotationSpdDegPerSec;
	public Vector2 AimPoint { get; set; }
	public Vector2 PlayerInput;
	public float RampupTime;

	private float offset;
	private float targetAngle;
	private float lastIdle;

	// Use this for initialization
	void Start () {

	}
	
	void FixedUpdate () {
		// The arm is rotated before it is positioned, and both happen in the same physics step.
		ExploreMoveArm();
		PositionArm();
	}

	void MoveArm() {
		// Don't reset if there is no input, because we are doing relative rotations
		if(PlayerInput.magnitude == 0) {
			lastIdle = Time.fixedTime;
			return;
		}

		// Arm is child of god object, so rotation is relative
		float dang, angle, factor, rampup, delta;

		dang = SwingArm.localEulerAngles.z;
		angle = 0;
		if(PlayerInput.y == 1) {
			if(PlayerInput.x == 1) {
				angle = Mathf.DeltaAngle(dang, 315);
			}
			else if(PlayerInput.x == -1) {
				angle = Mathf.DeltaAngle(dang, 45);
			}
			else {
				angle = Mathf.DeltaAngle(dang, 0);
			}
		}
		else if(PlayerInput.y == -1) {
			if(PlayerInput.x == 1) {
				angle = Mathf.DeltaAngle(dang, 225);
			}
			else if(PlayerInput.x == -1) {
				angle = Mathf.DeltaAngle(dang, 135);
			}
			else {
				angle = Mathf.DeltaAngle(dang, 180);
			}
		}
		else if(PlayerInput.x == 1) {
			angle = -1*100;
		}
		else if(PlayerInput.x == -1) {
			angle = 1*100;
		}


		rampup = Mathf.Min(1f, (Time.fixedTime - lastIdle) / RampupTime);
		factor = 0.3f + 0.7f*rampup*rampup; // Ramp the speed on a parabola
		delta = factor * RotationSpdDegPerSec * Time.fixedDeltaTime;


		// Clamp to fixed rotational velocity
		float clippedAngle = Mathf.Clamp(angle, -delta, delta);

		SwingArm.localEulerAngles += new Vector3(0, 0, clippedAngle);
	}


	void ExploreMoveArm() {
		// Don't reset if there is no input, because we are doing relative rotations
		if(PlayerInput.magnitude == 0) {
			// With no input the arm keeps its offset and follows the body's rotation, and the
			// ramp-up timer restarts.
			SwingArm.eulerAngles = new Vector3(0,0,transform.eulerAngles.z + offset);
			lastIdle = Time.fixedTime;
			return;
		}

		float ang, angle, factor, rampup, delta;

		// Offset is the arm's angle relative to the body, so the diagonal and vertical targets are
		// relative too.
		ang = offset;
		angle = 0;
		if(PlayerInput.y == 1) {
			if(PlayerInput.x == 1) {
				// DeltaAngle returns the shortest signed turn, in -180 to 180, so the arm never
				// turns the long way round.
				angle = Mathf.DeltaAngle(ang, 315);
			}
			else if(PlayerInput.x == -1) {
				angle = Mathf.DeltaAngle(ang, 45);
			}
			else {
				angle = Mathf.DeltaAngle(ang, 0);
			}
		}
		else if(PlayerInput.y == -1) {
			if(PlayerInput.x == 1) {
				angle = Mathf.DeltaAngle(ang, 225);
			}
			else if(PlayerInput.x == -1) {
				angle = Mathf.DeltaAngle(ang, 135);
			}
			else {
				angle = Mathf.DeltaAngle(ang, 180);
			}
		}
		else if(PlayerInput.x == 1) {
			// Pure left or right has no target angle; 100 is larger than any per-step delta, so
			// the clamp turns it into steady rotation at full step speed.
			angle = -1*100;
		}
		else if(PlayerInput.x == -1) {
			angle = 1*100;
		}


		// A zero RampupTime skips ramp-up and gives full speed at once.
		rampup = RampupTime != 0 ? Mathf.Min(1f, (Time.fixedTime - lastIdle) / RampupTime) : 1f;
		// Speed starts at 30% and reaches 100% after RampupTime; halfway through the ramp it is
		// 0.3 + 0.7 × 0.25, or 47.5%.
		factor = 0.3f + 0.7f*rampup*rampup; // Ramp the speed on a parabola
		delta = factor * RotationSpdDegPerSec * Time.fixedDeltaTime;


		// Clamp to fixed rotational velocity
		float clippedAngle = Mathf.Clamp(angle, -delta, delta);

		offset += clippedAngle;

		SwingArm.eulerAngles = new Vector3(0,0,transform.eulerAngles.z + offset);
	}

	void PositionArm() {
		// Placed 0.1 units above the body each step, whatever the parent transform is.
		SwingArm.position = transform.position + new Vector3(0f, 0.1f, 0f);
	}
}
