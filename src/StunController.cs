using UnityEngine;

public class StunController : MonoBehaviour {
	
	private Color origCol;
	private Color stunCol = Color.white;
	
	private SpriteRenderer srend;
	
	// Use this for initialization
	void Start () {
		srend = gameObject.GetComponent<SpriteRenderer>();
		// Start must run before StartStun or EndStun, since both use srend and the color captured
		// here.
		origCol = srend.color;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void StartStun() {
		srend.color = stunCol;
	}
	
	public void EndStun() {
		srend.color = origCol;
	}
}
