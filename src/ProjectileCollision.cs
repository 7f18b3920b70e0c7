/*
 * Resolves a projectile's hits by the other object's tag. A player takes damage unless the
 * projectile is converted, and a monster takes damage, a stun and knockback. A mirror queues
 * conversion to a player projectile with a shake and scale pop. A converted projectile passes its
 * first wall hit and explodes on most other contacts. The queued conversion is applied in
 * FixedUpdate, which switches the layer and sprite and sets the MoveForward speed.
 */
using UnityEngine;

public class ProjectileCollision : MonoBehaviour {

	public int DamageDealt = 1;
	public float StunTime = 0.1f;
	public float Knockback = 0.5f;
	public Sprite ConvertedSprite;
	public Transform ExplosionPrefab;

	private GameController gc;
	private GameObject cameraGO;
	private bool juicing;
	private SpriteRenderer rend;
	private bool converted;
	private bool bounced;
	private float dontDestroyTil;
	private bool QueuedConvert;

	void Start(){
		GameObject gco = GameObject.Find ("GameController");
		gc = gco.GetComponent<GameController> ();

		cameraGO = GameObject.Find ("Main Camera");

		rend = gameObject.GetComponent<SpriteRenderer> ();
	}

	void OnCollisionEnter2D(Collision2D coll){
		if (coll.gameObject.tag == "Player"){
			if(!converted){
				PlayerStatus ps = coll.gameObject.GetComponent<PlayerStatus>();
				ps.TakeDamage (DamageDealt);
				gc.ReportPlayerHit();
				Transform trans = (Transform)Instantiate (gc.PlayerDamagePrefab);
				trans.position = this.transform.position;
				TrailTarget tt = trans.GetComponent<TrailTarget>();
				tt.Target = coll.transform;
				if (gc.PlayerDamageClip != null) {
					iTween.Stab (gc.gameObject, iTween.Hash ("audiosource", gc.DamageAudio, "audioclip", gc.PlayerDamageClip, "volume", 1.1f * gc.Volume));
				}
				// Blocks the main thread for 80 ms, briefly pausing the whole game on a player
				// hit.
				System.Threading.Thread.Sleep (80);
			}
			// A converted projectile still explodes on the player, but deals no damage.
			Explode();
		} else if (coll.gameObject.tag == "Monster"){
			MonsterStatus ms = coll.gameObject.GetComponent<MonsterStatus>();
			ms.TakeDamage (DamageDealt);
			// Knockback direction mixes half the projectile-to-monster direction with half its own
			// travel direction, so its length is at most 1 before Knockback scales it.
			Vector2 kbv = (Vector2)(coll.transform.position - transform.position).normalized * 0.5f + rigidbody2D.velocity.normalized * 0.5f;
			ms.Stun (StunTime,kbv * Knockback);
			if(converted){
				PopperDrop pd = coll.gameObject.GetComponent<PopperDrop>();
				if(pd != null){
					pd.PopConverted();
				}
			}
			Explode();
		} else if (coll.gameObject.tag == "Mirror"){
			// A mirror hit does not destroy the projectile; it keeps flying once converted.
			ConvertProjectile();
			if(!juicing){
				juicing = true;
				if(cameraGO != null){
					iTween.ShakePosition(cameraGO,new Vector3(0.1f,0.1f,0),0.05f);
				}
				iTween.ScaleFrom (gameObject, iTween.Hash("scale", new Vector3(1.75f,1.2f,0), "time", 0.6f, "oncomplete", "DoneJuicing"));
			}

			SwingArmJuice arm = coll.gameObject.GetComponent<SwingArmJuice>();
			if(arm != null){
				arm.RunJuice((Vector3)coll.contacts[0].point);
			}
		} else if (coll.gameObject.tag == "Wall" && converted && !bounced) {
			// should only bounce once and resume course. Can't avoid just a bit of "stutter" change in direction.
			// requires conversion to prevent instakill while moving slowly.
			bounced = true;
			// Any non-mirror, non-monster, non-player hit within 0.05 s of the bounce is only
			// logged, not exploded.
			dontDestroyTil = Time.fixedTime + 0.05f;
			Debug.Log ("Projectile bouncing off wall");
		}
		else if (Time.fixedTime > dontDestroyTil) {
			Explode();
		}
		else {
			Debug.Log ("Ignoring fall-thru Projectile Collision with " + coll.gameObject.name +
			           " bounced = " + bounced);
		}
	}

	// change of layers doesn't work in OnCollide because of "fixedUpdate Error: can't execute engine function from physics call
	void FixedUpdate(){
		if(QueuedConvert){
			DoConvertProjectile();
		}
	}

	private void DoConvertProjectile ()
	{
		QueuedConvert = false;
		converted = true;
		gameObject.layer = LayerMask.NameToLayer ("PlayerProjectile");
		if (ConvertedSprite != null && rend != null) {
			rend.sprite = ConvertedSprite;
		}
		MoveForward mf = gameObject.GetComponent<MoveForward> ();
		// The new speed is 10 plus the player's current speed, so a converted shot outruns a
		// moving player; the object needs a MoveForward component.
		mf.Speed = 10 + gc.Player.rigidbody2D.velocity.magnitude;
	}

	public void ConvertProjectile(){
		// Only sets a flag, so calling this several times before the next fixed step converts
		// once.
		QueuedConvert = true;
	}

	void Explode(){
		if(ExplosionPrefab != null){
			Transform exp = (Transform)Instantiate(ExplosionPrefab);
			exp.position = this.transform.position;
		}
		Destroy (this.gameObject);
	}

	void DoneJuicing(){
		juicing = false;
	}
}
