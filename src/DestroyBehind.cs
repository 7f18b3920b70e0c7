/*
 * Destroys its object once it lies more than Limit units below the player, searching for the
 * player by name until one exists.
 */
using UnityEngine;

public class DestroyBehind : MonoBehaviour {

	public float Limit = 20;
	private Transform player;
	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {

		if (player == null) {
			GameObject go =  GameObject.Find ("Player");
			if(go != null){
				player = go.transform;
			}
		} else {
			Vector3 playerLoc = player.position;
			// Only distance below the player counts; objects above it are kept however far away
			// they are.
			if (playerLoc.y - transform.position.y > Limit) {
				Destroy (this.gameObject);
			}
		}
	}
}
