using UnityEngine;

public class SwingArmJuice : MonoBehaviour {
	public Transform BounceFlashPrefab;

	public AudioClip BounceClip;
	

	private bool juicing;
	private int count;
	
	private GameController gc;
	
	// Use this for initialization
	void Start () {
		GameObject master = GameObject.Find("GameController");
		gc = master.GetComponent<GameController>();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void RunJuice(Vector3 pos) {
		count++;
		// Only one squash tween runs at a time, and juicing is cleared in DoneJuicing when it
		// completes, but every hit still spawns a flash and sound.
		if(!juicing) {
			juicing = true;
			iTween.ScaleFrom(gameObject, iTween.Hash("scale",new Vector3(1.5f, 0.7f, 0),"time",.2f,"easetype",iTween.EaseType.easeOutQuad,"oncomplete","DoneJuicing"));
			// Pause
			System.Threading.Thread.Sleep(50);
		}

		if(BounceFlashPrefab!=null)
		{
			Transform flash = (Transform)Instantiate(BounceFlashPrefab);
			flash.position = pos;
			flash.eulerAngles = transform.eulerAngles; // So they know which way to flash
			flash.parent = gc.Player; //bind it to the player so it doesn't leave things behind
		}
		
		if(BounceClip!=null)
		{
			// Stab plays the clip once on this object at the controller's volume.
			iTween.Stab(gameObject, iTween.Hash("audioclip",BounceClip,
			                                    "volume",gc.Volume));
		}
	}

	void DoneJuicing() {
		juicing = false;
	}
}
