using UnityEngine;

public class BasicMoveController : MonoBehaviour
{
	// Unit walk/run speed
	public float WalkSpeed;

	// Whether to rotate to match movement
	public bool RotateToMovement;

	// Whether unit should stop suddenly upon arriving at its destination
	public bool FullStopOnArrive;

	// Destination
	[HideInInspector]
	public Vector2 TargetPoint;

	// Distance beyond which we apply movement logic
	public float StillDeadZone = 0.05f;
	
	// True to go backwards toward target rather than turning around (units are asymmetric)
	public bool BackingUp { get; set; }
	
	void Start()
	{
		BackingUp = false;
	}
	
	void FixedUpdate() {
		// Moved to FixedUpdate to sync better with Box2D physics
		
		// Face the direction of travel if desired
		Debug.DrawLine(transform.position, TargetPoint);
		if (RotateToMovement) {
			RotateToFacing();
		}
		
		Vector2 toTarget = TargetPoint - (Vector2)transform.position;
		// Inside StillDeadZone no force is applied, so the unit keeps drifting unless
		// FullStopOnArrive is set.
		if (toTarget.magnitude > StillDeadZone) {
			Vector2 targetVel = WalkSpeed * toTarget.normalized;
			Vector2 deltaVel = targetVel - rigidbody2D.velocity;
			// Force that closes the whole gap to the target velocity in one physics step. For
			// example, mass 2, a velocity gap of 1 and a step of 0.02 give a force of 100.
			Vector2 forceVec = (rigidbody2D.mass * deltaVel) / Time.fixedDeltaTime;
			rigidbody2D.AddForce(forceVec);
	    } else if (FullStopOnArrive) {
			FullStop();
		}
	}
	
	private void FullStop() {
		Vector2 forceVec = (rigidbody2D.mass * (-rigidbody2D.velocity)) / Time.fixedDeltaTime;
		rigidbody2D.AddForce(forceVec);
	}
	
	// Rotate unit facing to match the direction it's traveling
	private void RotateToFacing()
	{
		Vector2 delta = TargetPoint - (Vector2)transform.position;
		float x = delta.x;
		float y = delta.y;
		// Atan2(x, y) measures the angle from +Y, and negating it turns the sprite's up axis
		// toward the target. The result is rounded to whole degrees.
		float angle = Mathf.RoundToInt(Mathf.Atan2(x, y) * -180 / Mathf.PI);
		
		if (!BackingUp) {
			transform.eulerAngles = new Vector3(0, 0, angle);
		}
	}
}
