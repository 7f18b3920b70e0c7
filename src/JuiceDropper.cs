/*
 * After StartDropping, drops a random prefab from JuicePrefabs every DropInterval seconds until
 * DropTimeSpan seconds have passed. Each drop lands at a random point in a PositionDelta-sized box
 * centred at PositionOffset from the object.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class JuiceDropper : MonoBehaviour {

	public List<Transform> JuicePrefabs;
	public float DropTimeSpan;
	public float DropInterval;
	public Vector2 PositionDelta;
	public Vector2 PositionOffset;

	// Nothing drops until StartDropping sets the start.
	private float startTime = float.NegativeInfinity;
	private float lastDropTime;
	private GameController gc;

	// Use this for initialization
	void Start () {
		GameObject gco = GameObject.Find ("GameController");
		gc = gco.GetComponent<GameController> ();
	}

	public void StartDropping(){
		startTime = Time.time;
		// With lastDropTime at 0, the first drop comes on the next fixed step once Time.time
		// exceeds DropInterval.
		lastDropTime = 0;
	}
	
	void FixedUpdate () {

		if(Time.time - startTime > DropTimeSpan) {
			return;
		}

		if (Time.time - lastDropTime > DropInterval) {
			lastDropTime = Time.time;
			int index = gc.rand.Next(0,JuicePrefabs.Count);
			Transform drop = (Transform)Instantiate(JuicePrefabs[index]);
			// The offset spans half of PositionDelta each way, so (2,1) gives up to ±1 in x and
			// ±0.5 in y.
			drop.position = (transform.position + (Vector3)PositionOffset) + 
				(Vector3)(PositionDelta * (float)gc.rand.NextDouble() - PositionDelta * 0.5f);
		}
	}
}
