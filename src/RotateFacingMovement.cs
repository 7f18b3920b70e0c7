/*
 * Each physics step sets the Z rotation to face the rigidbody's velocity, rounded to whole
 * degrees.
 */
using UnityEngine;

public class RotateFacingMovement : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{	
	}
	
	void FixedUpdate ()
	{	
		RotateToFacing();
	}
	
	private void RotateToFacing()
	{
		Vector2 vel = rigidbody2D.velocity;
		float x = vel.x;
		float y = vel.y;
		// Velocity (1, 0) gives -90.
		float angle = Mathf.RoundToInt(Mathf.Atan2(x, y) * -180 / Mathf.PI);
		transform.eulerAngles = new Vector3(0, 0, angle);
	}
	
}
