/*
 * Destroys its game object once more than Countdown seconds have passed since Start.
 */
using UnityEngine;

public class DestroyTimer : MonoBehaviour {
	
	private float startTime;
	public float Countdown = 5;
	
	// Use this for initialization
	void Start () {
		startTime = Time.time;
	}
	
	void FixedUpdate () {
		if (Time.time - startTime > Countdown) {
			Destroy(gameObject);
		}
	}
}
