/*
 * Tracks a monster's health, death and timed stun. TakeDamage punches the scale, knocks it back
 * and calls Die at zero health; Die reports the kill to the GameController found at Start, plays
 * any death clip and destroys the object.
 */
using UnityEngine;

public class MonsterStatus : MonoBehaviour {
	
	public int Health = 1;
	
	public AudioClip DeathClip;
	public JuiceDropper DamageJuiceDropper;
	
	private bool dead;
	private bool stunned;
	private float stunUntil;
	
	private GameController gc;
	
	// Use this for initialization
	void Start () {
		GameObject gcobj = GameObject.Find("GameController");
		gc = gcobj.GetComponent<GameController>();
	}
	
	public bool IsDead() {
		return dead;
	}
	
	public bool IsStunned() {
		return Time.time < stunUntil;
	}
	
	public void Die() {
		dead = true;
		gc.ReportKill();
		
		if (DeathClip != null) {
			iTween.Stab(gc.gameObject, iTween.Hash("audiosource", gc.RewardAudio, "audioclip", DeathClip, "volume", gc.Volume));
		}
		Destroy(gameObject);
	}
	
	public void Stun(float t, Vector2 direction)
	{
		// IsStunned holds until here: t = 0.5 at time 10 stuns until 10.5.
		stunUntil = Time.time + t;
		Vector3 movement = direction;
		// The StunController, if any, colours the monster until the knockback ends.
		StunController stun = GetComponent<StunController>();
		if (stun != null) {
			stun.StartStun();
		}
		iTween.MoveBy(gameObject, iTween.Hash("amount", movement, "time", t, "easetype", iTween.EaseType.easeOutBack, "oncomplete", "EndStun"));

	}	
		
	public void TakeDamage(int dmg) {
		iTween.PunchScale(gameObject, new Vector3(0.5f, 1.5f, 0f), 0.51f);
		Stun(0.5f, new Vector2(0,-1));
		
		Health -= dmg;
		if (DamageJuiceDropper != null)
		{
			DamageJuiceDropper.StartDropping();
		}
		// The dead flag stops a second hit before destruction from reporting the kill again.
		if (Health <= 0 && !dead)
		{
			Die();
		}
	}
}
