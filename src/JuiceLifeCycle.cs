using UnityEngine;

public class JuiceLifeCycle : MonoBehaviour {

	public float LifeSpan;
	public float MoveTime;
	public Vector2 MoveVector;
	public Vector2 Splatter;

	private float startTime;
	private GameController gc;

	// Use this for initialization
	void Start () {
		GameObject gco = GameObject.Find ("GameController");
		gc = gco.GetComponent<GameController> ();

		startTime = Time.time;
		// Each axis adds plus or minus half of Splatter, so the offset centres on zero.
		Vector2 mvoff = new Vector2((float)(gc.rand.NextDouble() * Splatter.x - 0.5f * Splatter.x),
		                            (float)(gc.rand.NextDouble() * Splatter.y - 0.5f * Splatter.y));
		MoveVector += mvoff;
	}
	
	void FixedUpdate () {
		if (Time.time - startTime > LifeSpan) {
			Destroy(this.gameObject);
			return;
		}
		// Moves only for MoveTime, then rests until LifeSpan ends.
		if (Time.time - startTime < MoveTime){
			transform.position = transform.position + (Vector3)MoveVector * Time.fixedDeltaTime;
		}
	}
}
