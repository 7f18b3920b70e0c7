/*
 * Inspector-serializable record of a time, a direction and an angle.
 */
using UnityEngine;

[System.Serializable]
public struct MovementEntry {
	public float time;
	public Vector2 direction;
	public float angle;
}
