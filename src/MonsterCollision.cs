/*
 * Deals DamageDealt to the PlayerStatus of any Player-tagged object this monster collides with.
 */
using UnityEngine;

public class MonsterCollision : MonoBehaviour {
	
	private GameController gc;
	
	public int DamageDealt = 1;
	
	// Use this for initialization
	void Start () {
		GameObject gcobj = GameObject.Find("GameController");
		gc = gcobj.GetComponent<GameController>();
	}
	
	void OnCollisionEnter2D(Collision2D coll) {
		// Other tags are ignored; Player-tagged objects must carry a PlayerStatus.
		if (coll.gameObject.tag == "Player") {
			PlayerStatus pstat = coll.gameObject.GetComponent<PlayerStatus>();
			pstat.TakeDamage(DamageDealt);
		}
	}
}
