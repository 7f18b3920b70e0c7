/*
 * When its object is destroyed, spawns each prefab in Drops at a random point Spread units away
 * and adds it to the current level's transforms, unless that level is over.
 */
using UnityEngine;
using System.Collections.Generic;

public class DropOnDestroy : MonoBehaviour {

	public List<Transform> Drops;
	public float Spread = 0.75f;
	private GameController gc;
	// Use this for initialization
	void Start () {
		GameObject gco = GameObject.Find ("GameController");
		gc = gco.GetComponent<GameController> ();
	}
	void OnDestroy(){
		Drop ();
	}
	void Drop() {
		if (!gc.CurrentLevel.Over) {
			foreach (Transform tran in Drops) {
				Transform drop = (Transform)Instantiate (tran);
				drop.position = GetRandomPosition () + transform.position;
				gc.CurrentLevel.Transforms.Add (drop);
			}
		}
	}

	Vector3 GetRandomPosition(){
		// Normalizing puts every drop exactly Spread away in a random direction; a zero vector
		// stays zero and lands at the centre.
		var rando = new Vector3 ((float)gc.rand.NextDouble() * 2f - 1f,(float)gc.rand.NextDouble() * 2f - 1f);
		return rando.normalized * Spread;
	}
}
