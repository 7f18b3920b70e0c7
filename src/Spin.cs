/*
 * Rotates the object about z by SpinSpeedDegPerSec, advancing once per physics step.
 */
using UnityEngine;

public class Spin : MonoBehaviour {
	public float SpinSpeedDegPerSec;

	// Use this for initialization
	void Start () {
	}
	
	void FixedUpdate () {
		transform.eulerAngles += new Vector3(0f, 0f, SpinSpeedDegPerSec * Time.fixedDeltaTime);
	}
}
