using UnityEngine;
using System.Collections.Generic;

public class WaveTrigger : MonoBehaviour {
	public List<WaveEntry> Wave;
	public float StartupDelay;

	void OnTriggerEnter2D(Collider2D col) {
		if(col.gameObject.tag == "Player") {
			SpawnWave();
		}
	}

	void SpawnWave() {
		// Construct wave elements with staggered delays
		int index = 0;
		foreach(WaveEntry entry in Wave) {
			// Construct wave element
			Transform element = (Transform)Instantiate(entry.prefab);
			// Entry positions are offsets from the trigger.
			element.position = transform.position + (Vector3)entry.position;
			// Set its startup delay
			FlyingMovementController aggro = element.GetComponent<FlyingMovementController>();
			if(aggro!=null) {
				// Elements start one StartupDelay apart in list order; with StartupDelay 0.5 the
				// third starts after 1.0.
				aggro.StartupDelay = index * StartupDelay;
			}
			index++;
		}

		// Consume the wave element
		Destroy(gameObject);
	}
}

[System.Serializable]
public struct WaveEntry {
	public Vector2 position;
	public Transform prefab;
}
