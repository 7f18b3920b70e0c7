using UnityEngine;

public class Parallax : MonoBehaviour {
	public Transform Viewer;
	public float FollowFactor; // positive: move with viewer, negative: move opposite
	private Vector3 ViewOrigin;
	private Vector3 PosOrigin;

	// Use this for initialization
	void Start () {
		if(Viewer==null)
		{
			GameObject mainCamera = GameObject.Find("Main Camera");
			Viewer = mainCamera.transform;
		}
		// Offsets are measured from where the viewer and object are when the game starts.
		ViewOrigin = Viewer.position;
		PosOrigin = transform.position;
	}
	
	void FixedUpdate () {
		Vector3 parallax = (Viewer.position - ViewOrigin);
		// A FollowFactor of 1 moves the object in lockstep with the viewer, and 0 leaves it fixed
		// in the world.
		transform.position = PosOrigin + FollowFactor*parallax;
	}
}
