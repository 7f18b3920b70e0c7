/*
 * Fires a fan of shard prefabs across an arc centred on the object's facing. Start gives each of
 * Count shards a random release time within Duration seconds and an evenly spaced angle.
 * FixedUpdate releases each shard whose time has passed, taking its angle from the remaining list
 * through gc.RemoveFromAtRandom. Once the timeline is empty, it removes the object from the
 * current level's transform list and destroys it. DoBurst fires every shard at once instead,
 * bypassing the timeline.
 */
using UnityEngine;
using System.Collections.Generic;

public class Burst : MonoBehaviour {
	public Transform ShardPrefab;
	public int Count;
	public float ArcDeg;
	public float SpredDist;
	public float Speed;
	public float Duration;
	public AudioClip BurstClip;
	public bool ConvertToPlayerProjectile;

	private List<float> timeline = new List<float>();
	private List<float> angles = new List<float>();
	private GameController gc;

	private bool bursted;
	// Use this for initialization
	void Start () {
		GameObject gco = GameObject.Find ("GameController");
		gc = gco.GetComponent<GameController>();

		// The +90 turns the z rotation into the object's up direction, since PosFromAngle measures
		// from the x axis, and subtracting half the arc centres the fan; z 0 with ArcDeg 90 gives
		// a base of 45.
		float baseAngle = transform.localEulerAngles.z + 90F - ArcDeg/2;
		for (int i=0; i < Count; i++) {
			float t = Time.fixedTime + Duration * (float)gc.rand.NextDouble();
			timeline.Add(t);
			// i/Count never reaches 1, so the last shard stops one step short of the far edge:
			// Count 4, ArcDeg 90 and base 45 give 45, 67.5, 90 and 112.5.
			float a = baseAngle + ArcDeg * ((float)i/(float)Count);
			angles.Add(a);
		}
	}
	
	void FixedUpdate(){
		// This is checked before releasing, so the object goes the step after its last shard, or
		// on the first step when Count is 0.
		if (timeline.Count <= 0) {
			gc.CurrentLevel.Transforms.Remove(transform);
			Destroy (this.gameObject);
		}
		// Iterating a copy lets due entries be removed from timeline inside the loop.
		foreach (float time in timeline.ToArray()) {
			if (Time.fixedTime > time) {
				BurstOne (gc.RemoveFromAtRandom(angles));
				timeline.Remove (time);
			}
		}

		// do only once after d done
		if (!bursted) {
			if(BurstClip != null){ // should be fine to put down the line; if it doesn't play, we're doomed anyway
				iTween.Stab(gc.gameObject, iTween.Hash("audiosource", gc.ShootingAudio, "audioclip", BurstClip, "volume", 0.4f * gc.Volume));
			}
			bursted = true;
		}
	}

	/// <summary>
	/// Places one shard SpredDist out along the angle and turns its up axis outward. Its force,
	/// mass times Speed over one fixed step, gives it a speed of Speed along that line. When
	/// ConvertToPlayerProjectile is set, the shard is also queued for conversion.
	/// </summary>
	void BurstOne(float angle){
		Vector2 delta = PosFromAngle(angle);

		Transform shard = (Transform)Instantiate(ShardPrefab);
		shard.position = (transform.position + ((Vector3)delta).normalized * SpredDist);
		shard.localEulerAngles = new Vector3(0,0,AngleFromDelta(delta)); // not working with gizmo/prefab
		if (shard.rigidbody2D != null) {
			Vector2 force = delta.normalized * Speed * shard.rigidbody2D.mass / Time.fixedDeltaTime;
			shard.rigidbody2D.AddForce (force);
		}
		if (ConvertToPlayerProjectile) {
			ProjectileCollision pc = shard.GetComponent<ProjectileCollision>();
			if(pc != null){
				pc.ConvertProjectile();
			}
		}
	}

	/// <summary>
	/// Uses the same placement and push as BurstOne, but in angle order and all at once, with no
	/// conversion, sound or self-destruction.
	/// </summary>
	public void DoBurst(){
		Vector3 angle = transform.localEulerAngles;
		
		float baseAngle = angle.z + 90F - ArcDeg/2;
		for (int i=0; i < Count; i++) {
			Transform shard = (Transform)Instantiate(ShardPrefab);
			float shardAngle = baseAngle + ArcDeg * ((float)i/(float)Count);
			Vector2 delta = PosFromAngle(shardAngle);
			shard.position = (transform.position + ((Vector3)delta).normalized * SpredDist);
			shard.localEulerAngles = new Vector3(0,0,AngleFromDelta(delta)); // not working with gizmo/prefab
			if (shard.rigidbody2D != null) {
				Vector2 force = delta.normalized * Speed * shard.rigidbody2D.mass / Time.fixedDeltaTime;
				shard.rigidbody2D.AddForce (force);
			}
		}
	}

	Vector2 PosFromAngle(float rot){
		// default angle becomes down the z axis, but we want it to be up the y axis. So:
		float rotrad = rot * Mathf.PI / 180;
		Vector2 delta = new Vector3(Mathf.Cos(rotrad),Mathf.Sin(rotrad));
		return delta;
	}

	/// <summary>
	/// Atan2 with x and y swapped measures from the +y axis, and the negation matches z rotation,
	/// so the object's up points along delta; (1,0) gives -90.
	/// </summary>
	float AngleFromDelta(Vector2 deltaPos){
		float dX = deltaPos.x;
		float dY = deltaPos.y;

		float rad = Mathf.Atan2(dX, dY);
		float deg =  rad * -180 / Mathf.PI;

		return deg;
	}
}
