/*
 * Ends the current level when a Player-tagged object touches it, marking victory or defeat from
 * WinResult.
 */
using UnityEngine;

public class TestBoxCollision : MonoBehaviour {

	public bool WinResult;
	private GameController gc;

	// Use this for initialization
	void Start () {
		GameObject gco = GameObject.Find ("GameController");
		gc = gco.GetComponent<GameController> ();
	}

	void OnCollisionEnter2D(Collision2D coll){
		if(coll.gameObject.tag == "Player"){
			gc.CurrentLevel.Over = true;
			gc.CurrentLevel.Victory = WinResult;
		}
	}

}
