/*
 * Shows a full or empty box sprite depending on whether the controller's DifficultyLevel has
 * reached LevelToShow, with a short scale pop on each change.
 */
using UnityEngine;

public class DifficultyBox : MonoBehaviour {

	public int LevelToShow;
	public Sprite EmptyBox;
	public Sprite FullBox;

	private GameController gc;
	private SpriteRenderer rend;
	private bool juicing;

	// Use this for initialization
	void Start () {
		Init ();

	}

	void Init(){
		GameObject gco = GameObject.Find ("GameController");
		gc = gco.GetComponent<GameController> ();
		rend = gameObject.GetComponent<SpriteRenderer> ();
	}
	
	void FixedUpdate () {
		// The lookups are retried each step until both the controller and the renderer are found.
		if (gc == null || rend == null) {
			Init ();
		}
		if (gc == null || rend == null) {
			return;
		}

		// Comparing against the current sprite means the swap and pop happen only on a change, not
		// every step.
		if (gc.DifficultyLevel < LevelToShow && rend.sprite != EmptyBox) {
			rend.sprite = EmptyBox;
			Juice ();
		} else if (gc.DifficultyLevel >= LevelToShow && rend.sprite != FullBox) {
			rend.sprite = FullBox;
			Juice ();
		}
	}

	void Juice(){
		// juicing stays true until iTween calls DoneJuicing by name, so a change within the 0.2 s
		// tween does not start another.
		if(!juicing){
			juicing = true;
			iTween.ScaleFrom (gameObject, iTween.Hash("scale", new Vector3(1.5f,1.5f,0), "time", 0.2f, "easetype", iTween.EaseType.easeOutQuad, "oncomplete", "DoneJuicing"));
		}
	}

	void DoneJuicing(){
		juicing = false;
	}
}
