/*
 * Pops once the player's y is less than VertProximityToExplode below its own, or earlier via
 * PopConverted. Either way it spawns an explosion prefab at its position and destroys its own
 * GameObject.
 */
using UnityEngine;

public class PopperDrop : MonoBehaviour {
	public float VertProximityToExplode;
	public Transform ExplosionPrefab;
	public Transform ConvertedExplosionPrefab;

	private float startTime;
	
	private GameController gc;

	// Use this for initialization
	void Start () {
		GameObject master = GameObject.Find("GameController");
		gc = master.GetComponent<GameController>();
		startTime = Time.fixedTime;
	}
	
	void FixedUpdate () {
		Vector3 mypos = transform.position;
		// A player above this object gives a negative difference, so that also triggers the pop.
		if(mypos.y - gc.Player.position.y < VertProximityToExplode)
		{
			Pop();
		}
	}
	
	void Pop() {
		Transform explosion = (Transform)Instantiate(ExplosionPrefab);
		explosion.position = transform.position;
		Destroy(gameObject);
	}

	public void PopConverted() {
		Transform explosion = (Transform)Instantiate(ConvertedExplosionPrefab);
		explosion.position = transform.position;
		Destroy(gameObject);
	}
}
