/*
 * Steers a flying body by script once a Player object exists. Each fixed step, the latest due
 * entry in Moves sets the target direction and angle. The direction is scaled by HorizSpeed and
 * VertSpeed, optionally with the player's vertical speed added. The body then turns toward the
 * angle at up to TurnSpeed degrees a second, and its velocity is pushed toward the target within
 * per-axis limits. A horizontal flip chosen once in Start mirrors all sideways movement.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlyingMovementController : MonoBehaviour {

	public float TurnSpeed = 180;
	public float StartingAngle = 180;
	public bool VertLockedRelativeToPlayer;
	public float HorizSpeed;
	public float VertSpeed;
	public float HorizAccel;
	public float VertAccel;
	public bool FaceToMovement;
	public List<MovementEntry> Moves;
	public float ChanceFlipHoriz;
	public float StartupDelay;

	private Vector2 targetSpeed;
	private float targetAngle;
	private float startTime;
	private Transform player;
	private int flip = 1;
	private GameController gc;

	// Use this for initialization
	void Start () {
		GameObject gco = GameObject.Find ("GameController");
		gc = gco.GetComponent<GameController> ();

		GameObject go = GameObject.Find ("Player");
		if (go != null) {
			player = go.transform;
		}
		targetSpeed = new Vector2 (0, 0);
		transform.eulerAngles = new Vector3 (0, 0, StartingAngle);
		// Move times count from after StartupDelay; before then no entry is due, so the target
		// speed is zero.
		startTime = Time.fixedTime + StartupDelay;
		if (gc.rand.NextDouble () < ChanceFlipHoriz) {
			flip = -1;
		}
	}
	
	void FixedUpdate () {
		if (player == null) {
			GameObject go =  GameObject.Find ("Player");
			if(go != null){
				player = go.transform;
			} else {
				return;
			}
		}
		CheckTargets();
		if (FaceToMovement) {
			TargetRotationToMovement();
		}
		RotateToTargetAngle ();
		AccelToTargetSpeed ();
	}

	void TargetRotationToMovement(){
		Vector2 movement = rigidbody2D.velocity;
		float deltax = movement.x;
		float deltay = movement.y;
		// Same swapped Atan2 convention as elsewhere, so the body's up axis points along its
		// velocity.
		targetAngle = Mathf.Atan2 (deltax, deltay) * -180 / Mathf.PI;
	}

	void CheckTargets(){
		Vector2 target = new Vector2 (0, 0);
		float time = Time.fixedTime - startTime;
		// Moves must be ordered by time: the loop stops at the first entry not yet due, so the
		// last due entry before it wins.
		foreach (MovementEntry m in Moves) {
			if (time > m.time) {
				target = m.direction;
				targetAngle = m.angle;
			} else {
				break;
			}
		}
		float yspeed = target.y * VertSpeed;
		if (VertLockedRelativeToPlayer) {
			yspeed += player.rigidbody2D.velocity.y;
			// The cap applies only when the body is over 8 units above the player, so it cannot
			// pull away upward.
			if(yspeed >1){
				// let the player catch up
				if(transform.position.y - player.position.y > 8){
					Debug.Log(name + " clipped y speed to 1 to let player catch up");
					yspeed = 1;
				}
			}
		}
		targetSpeed = new Vector2 (flip * target.x * HorizSpeed,
		                           yspeed);
	}

	void AccelToTargetSpeed(){
		// Each axis changes by at most its Accel per step: target 5, current 2 and HorizAccel 1
		// leave 3 after the step.
		Vector2 delta = targetSpeed - rigidbody2D.velocity;
		Vector2 accel = new Vector2 (
			Mathf.Clamp(delta.x, -HorizAccel, HorizAccel),
			Mathf.Clamp(delta.y, -VertAccel, VertAccel));

		// Mass times accel over one fixed step changes the velocity by exactly accel, apart from
		// other forces.
		Vector2 force = rigidbody2D.mass * accel / Time.fixedDeltaTime;
		rigidbody2D.AddForce (force);
	}

	void RotateToTargetAngle (){
		float currentAngle = transform.eulerAngles.z;
		// DeltaAngle gives the shortest signed turn, so going from 350 to 10 turns +20 rather than
		// -340.
		float deltaAngle = Mathf.DeltaAngle(currentAngle, targetAngle);
		float maxTurn = TurnSpeed * Time.fixedDeltaTime;
		float deltaAngleClamped = Mathf.Clamp (deltaAngle, -maxTurn, maxTurn);
		transform.eulerAngles += new Vector3 (0, 0, deltaAngleClamped);
	}
}
