/*
 * Runs a weapon state machine for a primary and a secondary Gun. Trigger calls only queue
 * requests, and FixedUpdate aims and mirrors the gun toward AimPoint before advancing Ready,
 * Recoil and Reload. EnterState carries out firing at once and moves straight to Recoil, so the
 * firing states never outlast the call. Disabled lowers the gun and drops queued triggers each
 * step. Firing spawns a projectile at the FirePoint child, pushed toward AimPoint, with an
 * optional flash and a kickback tween.
 */
using UnityEngine;

public class GunSubController : MonoBehaviour {

	public Gun gunInfo;
	public Gun secondaryInfo;
	public Transform gun;
	public Transform ReloadBar;

	public Vector2 AimPoint{get;set;}
	public Transform firePoint{get;set;}
	public bool Disabled{ get; set; }

	private enum WState{Sprinting,Marathon,Ready,FiringPrimary,FiringSecondary,Recoil,Reload,Switch};
	private WState state;
	private float lastStateChangeTime;
	private float lastSprintingTime;
	private float startRecoilTime;
	private float refireDelay;
	private float startReloadTime;
	private bool triggerQueued;
	private bool secondaryTriggerQueued;
	private bool reloadQueued;
	private GameObject cameraGO;
	private GameController gc;
	private AudioSource asrc;
	private AudioClip aclip;

	// Use this for initialization
	void Start () {
		GameObject gco = GameObject.Find ("GameController");
		gc = gco.GetComponent<GameController> ();

		cameraGO = GameObject.Find ("Main Camera");

		// The gun must have a child named FirePoint; HandleSwitch repeats this lookup and reloads
		// the primary.
		firePoint = gun.Find("FirePoint");

		Disabled = false;

		if (ReloadBar != null) {
			ReloadBar.renderer.enabled = false;
		}

		ReloadSecondary ();

		EnterState (WState.Ready);
	}

	public void HandleSwitch(){
		firePoint = gun.Find ("FirePoint");
		gunInfo.Reload ();
	}

	void FixedUpdate () {

		ShowReloadBar ();
		
		if (Disabled) {
			gun.transform.localPosition = new Vector3(0,-0.1f,0);
			triggerQueued = false;
			secondaryTriggerQueued = false;
			return;
		} else {
			gun.transform.localPosition = new Vector3(0,0.03f,0);
		}

		FaceGunToAim ();
		FUpdateGun ();
	}

	private void FUpdateGun(){
		// Flips the gun's x scale when aiming right of the holder, so the sprite faces the aim
		// side.
		if (AimPoint.x > transform.position.x) {
			gun.localScale = new Vector3(-1,1,1);
		} else {
			gun.localScale = new Vector3(1,1,1);
		}

		switch (state) {
		case WState.Ready:
			// An empty magazine or a queued reload takes priority over any queued trigger.
			if (gunInfo.isEmpty() || reloadQueued) {
				EnterState(WState.Reload);
			} else if (triggerQueued) {
				EnterState(WState.FiringPrimary);
			} else if (secondaryTriggerQueued) {
				if (secondaryInfo.loadedAmmo > 0) {
					EnterState(WState.FiringSecondary);
				} else {
					secondaryTriggerQueued = false;
				}
			}
			break;
		case WState.Recoil:
			// Recoil lasts the RefireDelay of whichever gun fired last, stored by DoFire.
			if (Time.time - startRecoilTime > refireDelay) {
				EnterState(WState.Ready);
			}
			break;
		case WState.Reload:
			// The secondary may fire during a reload; the state then passes through Recoil to
			// Ready, which re-enters Reload while the primary is still empty, restarting the
			// reload timer.
			if (secondaryTriggerQueued && secondaryInfo.loadedAmmo > 0) {
				EnterState(WState.FiringSecondary);
			} else if (triggerQueued && !gunInfo.isEmpty()) {
				EnterState(WState.FiringPrimary);
				reloadQueued = false;
			} else if (Time.time - startReloadTime > gunInfo.ReloadTime) {
				gunInfo.Reload();
				EnterState(WState.Ready);
				reloadQueued = false;
			}
			break;
		}
	}

	void EnterState(WState newState){
		WState oldState = state;
		state = newState;
		switch (newState) {
		case WState.FiringPrimary:
			FireWeapon();
			EnterState(WState.Recoil);
			break;
		case WState.FiringSecondary:
			FireSecondary();
			EnterState(WState.Recoil);
			break;
		case WState.Recoil:
			startRecoilTime = Time.time;
			break;
		// Entering Reload drops any trigger presses queued before it.
		case WState.Reload:
			startReloadTime = Time.time;
			triggerQueued = false;
			secondaryTriggerQueued = false;
			break;
		}
	}

	public void PullTrigger(){
		// The primary can be queued only from Ready, while the secondary can also be queued during
		// Reload.
		if (!Disabled && state == WState.Ready) {
			triggerQueued = true;
		}
	}

	public void PullSecondaryTrigger(){
		if (!Disabled && (state == WState.Ready || state == WState.Reload)) {
			secondaryTriggerQueued = true;
		}
	}

	void FaceGunToAim(){
		if(gun == null){
			return;
		}
		float deltax = AimPoint.x - gun.position.x;
		float deltay = AimPoint.y - gun.position.y;
		float radAngle = Mathf.Atan2 (deltax,deltay);
		// Rounds to whole degrees, using the same swapped Atan2 convention so the gun's up axis
		// faces the aim point.
		int degAngle = Mathf.RoundToInt(radAngle * -180 / Mathf.PI);
		gun.eulerAngles = new Vector3 (0,0,degAngle);
	}

	public void FireWeapon()
	{
		DoFire (gunInfo);
	}

	public void FireSecondary()
	{
		DoFire (secondaryInfo);
	}

	public void ReloadSecondary(){
		secondaryInfo.Reload ();
	}

	private void DoFire(Gun gun){
		// The recoil that follows waits this gun's own RefireDelay.
		refireDelay = gun.RefireDelay;
		// With no projectile set, no ammo is spent and the queued triggers stay as they are.
		if (gun.Projectile == null) {
			return;
		}
		gun.loadedAmmo--;
		// An automatic gun keeps its trigger queued, so it fires again after each recoil until
		// something clears it.
		if (!gun.Automatic) {
			triggerQueued=false;
			secondaryTriggerQueued=false;
		}

		Transform trans = (Transform)Instantiate (gun.Projectile);
		DestroyTimer dt = trans.GetComponent<DestroyTimer>();
		// Lifetime is range over speed, so Range 10 and MuzzleSpeed 20 give 0.5 s; a Range of 0
		// keeps the prefab's own countdown.
		if (dt != null && gun.Range != 0) {
			dt.Countdown = gun.Range / gun.MuzzleSpeed;
		}
		Vector2 delta = AimPoint - new Vector2(firePoint.position.x,firePoint.position.y);
		Vector2 force = delta.normalized * gun.MuzzleSpeed;
		trans.position = firePoint.position;
		trans.eulerAngles = firePoint.eulerAngles;
		if(trans.rigidbody2D != null){
			// One fixed step of this force gives the projectile a speed of MuzzleSpeed toward the
			// aim point.
			trans.rigidbody2D.AddForce(force * trans.rigidbody2D.mass / Time.fixedDeltaTime);
		}

		if (gun.MuzzleFlashPrefab != null) {
			Transform flash = (Transform)Instantiate (gun.MuzzleFlashPrefab);
			flash.position = firePoint.position;
			flash.eulerAngles = firePoint.eulerAngles;
		}

		// Kickback moves the holder away from the aim point by Kickback units over Kicktime
		// seconds.
		Vector3 kbvector = (transform.position - (Vector3)AimPoint).normalized * gun.Kickback;
		iTween.MoveBy(gameObject, iTween.Hash("amount", kbvector, "time", gun.Kicktime, "easetype", iTween.EaseType.easeOutBack));
	}

	void ShowReloadBar(){
		if (ReloadBar == null) {
			return;
		}

		// Reloads shorter than 0.2 s show no bar.
		if (Disabled || state != WState.Reload || gunInfo.ReloadTime < 0.2) {
			ReloadBar.renderer.enabled = false;
			return;
		}

		// Bar width is the seconds left: ReloadTime 1.5 with 0.5 s elapsed gives width 1.
		float timer = gunInfo.ReloadTime - (Time.time - startReloadTime);
		ReloadBar.localScale = new Vector3 (timer, 0.5f, 1);
		ReloadBar.renderer.enabled = true;
	}
}
