/*
 * Keeps a 2D rigidbody moving at a constant Speed along its current direction of travel. Each
 * physics step it applies the force that turns the present velocity into a Speed-length vector
 * pointing the same way. SCRAP_FixedUpdate applies the same force law but aims along the
 * transform's z rotation instead.
 */
using UnityEngine;

public class MoveForward : MonoBehaviour {
	public float Speed;
	public float InheritFactor = 0.6f;

	private Transform player;
	private GameController gc;

	// Use this for initialization
	void Start () {
		GameObject master = GameObject.Find("GameController");
		gc = master.GetComponent<GameController>();
		GameObject _player = GameObject.Find("Player");
		if(_player!=null)
		{
			player = _player.transform;
		}
	}
	
	void FixedUpdate () {
		if(player==null)
		{
			GameObject _player = GameObject.Find("Player");
			if(_player!=null)
			{
				player = _player.transform;
			}
		}
		// Set total velocity
		Vector2 aimDir = (rigidbody2D.velocity).normalized * Speed;
		// A = v/t
		Vector2 deltaV = aimDir - rigidbody2D.velocity;
		// F = m·Δv/dt makes one step of this force change the velocity by exactly deltaV. For
		// example, mass 2, deltaV (0,1) and dt 0.02 give a force of (0,100).
		Vector2 requiredForce = rigidbody2D.mass * deltaV / Time.fixedDeltaTime;

		rigidbody2D.AddForce(requiredForce);
	}

	void SCRAP_FixedUpdate() {
		if(player==null)
		{
			GameObject _player = GameObject.Find("Player");
			if(_player!=null)
			{
				player = _player.transform;
			}
		}
		// Set total velocity
		Vector2 dir = PosFromAngle(transform.eulerAngles.z).normalized;
		Vector2 aimDir = dir * Speed;
		// A = v/t
		Vector2 deltaV = aimDir - rigidbody2D.velocity;
		Vector2 requiredForce = rigidbody2D.mass * deltaV / Time.fixedDeltaTime;

		rigidbody2D.AddForce(requiredForce);
	}

	private Vector2 PosFromAngle(float rot) {
		// Converts degrees to radians, so 0 degrees gives (1,0) along +x.
		float rads = rot * Mathf.PI / 180;
		Vector2 pos = new Vector3(Mathf.Cos(rads), Mathf.Sin(rads));
		return pos;
	}
}
