using UnityEngine;

public class Spawner : MonoBehaviour {

	public Transform SpawnPrefab;
	public float SpawnDelay=1;
	public float EnergyCost;
	public float EnergyIncomePerSec;
	public float EnergyStartingPool;
	public bool ParentToSpawner;
	public float TooClose;
	public float TooFar;

	private float energyPool;
	private float lastSpawnTime;
	private Transform player;
	private GameController gc;

	// Use this for initialization
	void Start () {
		GameObject gco = GameObject.Find ("GameController");
		gc = gco.GetComponent<GameController>();

		GameObject go = GameObject.Find ("Player");
		player = go.transform;

		energyPool = EnergyStartingPool;
		// A random phase stops spawners that start together from spawning in step.
		lastSpawnTime = Time.fixedTime - (float)gc.rand.NextDouble() * SpawnDelay; //initial random phase of spawns
	}
	
	void FixedUpdate () {
		// always add income
		energyPool += Time.fixedDeltaTime * EnergyIncomePerSec;

		// The delay, the energy cost and the distance to the player must all be met; a spawn costs
		// EnergyCost.
		if (Time.fixedTime - lastSpawnTime > SpawnDelay && energyPool >= EnergyCost && DistanceOK()) {
			energyPool -= EnergyCost;
			DoSpawn();
		}
	}

	void DoSpawn(){
		lastSpawnTime = Time.fixedTime;
		Transform spawn = (Transform)Instantiate (SpawnPrefab);
		spawn.position = transform.position;
		if (ParentToSpawner) {
			spawn.parent = transform;
		} else {
			spawn.localEulerAngles = transform.localEulerAngles;
		}
	}
	
	// Check if the correct distance away from the player.
	bool DistanceOK(){
		// A TooFar of zero means no upper distance limit.
		var delta = player.position - transform.position;
		var mag = delta.magnitude;
		if (mag <= TooClose || (TooFar != 0 && mag >= TooFar)) {
			return false;
		}
		return true;
	}
}
