/*
 * Follows Target vertically from its starting offset while falling progressively further behind,
 * and leaves x unchanged.
 */
using UnityEngine;

public class TrailTarget : MonoBehaviour {
	public Transform Target;
	public float TrailRate;

	
	private Vector2 relativeStart;
	private float trail;
		
	// Use this for initialization
	void Start () {
		relativeStart = transform.position - Target.position;
	}
	
	void FixedUpdate () {
		Vector3 progression = Target.position + (Vector3)relativeStart + new Vector3(0, -trail);
		transform.position = new Vector3(transform.position.x, progression.y, 0);
		// For example, a TrailRate of 0.5 leaves this object 1 unit lower after 2 seconds.
		trail = trail + TrailRate * Time.fixedDeltaTime;
	}
}
