/*
 * Keeps the camera at x 0.9 and z -10, following only the player's height plus VOffSet.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {


	public Transform Player; 
	public float VOffSet;
	public float VLagOnMove;
	public float VLagLerpTime;
	private PlayerMovementController moveCtrl;
	private float vlag;

	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// LateUpdate runs after the frame's movement, so the camera uses the player's final position
	/// for that frame.
	/// </summary>
	void LateUpdate () {
		vlag = VOffSet;
		float x = 0.9f;
		float y = Player.transform.position.y + vlag;
		transform.position = new Vector3 (x, y, -10);
	}

	private void ExploreFollow(){
		Vector2 flat = ((Vector2)Player.up).normalized * Vector2.Dot (transform.up, Player.rigidbody2D.velocity);
		transform.position = (new Vector3 (Player.position.x, Player.position.y, -10)) + (0.3f * (Vector3)flat);
		transform.eulerAngles = Player.eulerAngles;
	}
}
