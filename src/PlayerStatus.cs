using UnityEngine;

public class PlayerStatus : MonoBehaviour {

	// Initial maximum health at the start of a new game
	public int InitialMaxHealth;
	
	// Initial walking speed
	public int InitialWalkingSpeed;
	
	// Current remaining health
	[HideInInspector]
	public int Health;
	
	// Maximum health storage capacity
	[HideInInspector]
	public int MaxHealth;
		
	// Current walking speed
	[HideInInspector]
	public float WalkingSpeed;

	#region Unity built-in handlers
	
	// Use this for initialization
	void Start () {
		ResetForNewGame();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	#endregion
	
	public void ResetForNewGame() {
		// A new game starts at full health, with MaxHealth reset to the initial value.
		Health = MaxHealth = InitialMaxHealth;
		WalkingSpeed = InitialWalkingSpeed;
	}

	public void TakeDamage(int dmg) {
		// Health is not clamped. It can fall below zero, and nothing here reacts to reaching zero.
		Health -= dmg;
	}
	
	public void ResetForNewLevel() {

	}
}
