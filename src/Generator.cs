/*
 * Streams level content ahead of the player. On each physics step, if the player is within
 * LeadDistance below lastGeneratedPoint, it fills the next GenerationInterval of height with
 * waves, backgrounds and wall pairs. Prefabs and randomness come from the GameController found at
 * Start, and waves are filtered by its DifficultyLevel. PlaceWalls runs last and moves
 * lastGeneratedPoint past the filled stretch, which stops further generation until the player
 * climbs.
 */
using UnityEngine;
using System.Collections.Generic;

public class Generator : MonoBehaviour {
	public float LeadDistance;
	public float GenerationInterval;
	public float WallSize = 1.28f;
	public float LeftWallX = -3.863529f;
	public float RightWallX = 3.863529f;
	private float lastGeneratedPoint;

	private GameController gc;
	private Transform player;

	private List<Transform> eligibleWaves = new List<Transform>();

	// Use this for initialization
	void Start () {
		GameObject master = GameObject.Find("GameController");
		gc = master.GetComponent<GameController>();
		GameObject _player = GameObject.Find("Player");
		if(_player!=null)
		{
			player = _player.transform;
		}
	}
	
	void FixedUpdate () {
		if(player==null)
		{
			GameObject _player = GameObject.Find("Player");
			if(_player!=null)
			{
				player = _player.transform;
			}
			else
			{
				return;
			}
		}
		// Only one interval is built per step. For example, frontier 10, player at 3 and
		// LeadDistance 8 gives 7 < 8, so another interval is built.
		if(lastGeneratedPoint-player.position.y<LeadDistance)
		{
			GenerateInterval();
		}
	}

	private void GenerateInterval()
	{
 		Debug.Log("Generating Content at " + lastGeneratedPoint);
		// Walls must go last because PlaceWalls advances lastGeneratedPoint, so waves and
		// backgrounds are laid out in the new stretch above the old frontier.
		PlaceWaves();
		PlaceBackground();
		PlaceWalls();
	}

	private void PlaceWaves()
	{
		ComputeEligibleWaves();
		int numWaves = gc.rand.Next(4, 7);
		int numHazards = gc.rand.Next(1, 4);

		for(int i=0; i<numWaves; i++)
		{
			// Waves are spaced evenly from the frontier and never reach the top edge. With 5 waves
			// and an interval of 10, they land at offsets 0, 2, 4, 6 and 8.
			float relPos = (float)i / (float)numWaves;
			PlaceWave(relPos * GenerationInterval + lastGeneratedPoint);
		}

		for(int i=0; i<numHazards; i++)
		{
		}
	}

	private void PlaceWave(float ypos)
	{
		Transform prefab = gc.DrawFromAtRandom(eligibleWaves);
		Transform waveInstance = (Transform)Instantiate(prefab);
		waveInstance.position = new Vector3(0f, ypos, 0f);
	}

	private void ComputeEligibleWaves()
	{
		eligibleWaves.Clear();
		foreach(WaveDepths wd in gc.Waves)
		{
			// A wave qualifies when the difficulty lies inside its inclusive depth range. The list
			// is rebuilt for every interval, so difficulty changes take effect on the next one.
			if(wd.FirstDepth <= gc.DifficultyLevel && wd.LastDepth >= gc.DifficultyLevel)
			{
				eligibleWaves.Add(wd.WavePrefab);
			}
		}
	}

	private void PlaceWalls()
	{
		float relMax = lastGeneratedPoint + GenerationInterval;
		float posIter = lastGeneratedPoint;
		// The do-while always places at least one pair and may overshoot. For example, frontier 0,
		// interval 5 and WallSize 1.28 place pairs at 2.56 and 5.12, and 5.12 becomes the new
		// frontier.
		do
		{
			posIter += WallSize * 2;
			PlaceWallPair(posIter);
		}
		while(posIter<relMax);
		
		lastGeneratedPoint = posIter;
	}

	// Places a pair of walls opposite each other (left+right)
	private void PlaceWallPair(float ypos)
	{
		Transform prefab = gc.DrawFromAtRandom(gc.WallPrefabs);
		Transform prefab2 = gc.DrawFromAtRandom(gc.WallPrefabs);

		Transform leftWall = (Transform)Instantiate(prefab);
		leftWall.position = new Vector3(LeftWallX, ypos, 0);
		leftWall.localScale = new Vector3(1, 2, 0);
		
		Transform rightWall = (Transform)Instantiate(prefab2);
		rightWall.position = new Vector3(RightWallX, ypos, 0);
		// The negative x scale mirrors the right wall so it faces the left one.
		rightWall.localScale = new Vector3(-1, 2, 0);
	}

	private void PlaceBackground()
	{
		int count = gc.rand.Next(1,4);
		for(int i=0; i<count; i++)
		{
			float relPos = (float)i / (float)count;
			PlaceOneBackground(relPos * GenerationInterval + lastGeneratedPoint);
		}
	}

	private void PlaceOneBackground(float ypos)
	{
		Transform prefab = gc.DrawFromAtRandom(gc.BackgroundPrefabs);

		Transform background = (Transform)Instantiate(prefab);
		// Spread things out a little
		float xpos = (float)gc.rand.NextDouble() * 5f - 3f;
		float ypos2 = ypos + (float)gc.rand.NextDouble()*2 - 1;
		background.position = new Vector3(xpos, ypos2, 0);
		// The background is turned by a random multiple of 90 degrees.
		background.eulerAngles = new Vector3(0, 0, gc.rand.Next(0,4)*90);
	}
}
