using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the level, the shared random source and the difficulty; lives on the object named
/// "GameController".
/// </summary>
public class GameController : MonoBehaviour {
	public Transform Player;
	public List<Transform> WallPrefabs;
	public List<Transform> BackgroundPrefabs;
	public List<WaveDepths> Waves;
	public Transform PlayerDamagePrefab;
	public AudioClip PlayerDamageClip;
	public AudioSource ShootingAudio;
	public AudioSource RewardAudio;
	public AudioSource DamageAudio;
	public float Volume;
	public int DifficultyLevel;

	[HideInInspector]
	public System.Random rand;

	public LevelData CurrentLevel { get; set; }

	// Awake runs before any Start, so rand and the level are ready for the other scripts.
	void Awake () {
		rand = new System.Random();
		CurrentLevel = new LevelGenerator(this).GenerateLevel(1);
		new LevelInstantiator(this).InstantiateLevel(CurrentLevel);
	}

	public T DrawFromAtRandom<T>(List<T> list) {
		return list[rand.Next(list.Count)];
	}

	public T RemoveFromAtRandom<T>(List<T> list) {
		int index = rand.Next(list.Count);
		T item = list[index];
		list.RemoveAt(index);
		return item;
	}

	// Kills raise the difficulty, hits lower it, never below zero.
	public void ReportKill() {
		DifficultyLevel++;
	}

	public void ReportPlayerHit() {
		if (DifficultyLevel > 0) {
			DifficultyLevel--;
		}
	}
}
