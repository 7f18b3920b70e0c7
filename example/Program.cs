// The start: plays Unity's part on the stand-in in stubs/. It builds the plainest scene in
// code, sets the inspector fields as a designer would and steps the loop.
// Usage: dotnet run --project example -- [seconds] [steer -1|0|1] [arm x] [arm y]
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

static class Program
{
	/// <summary>
	/// Arguments are read by position, and each missing one falls back to a default: 20 seconds, no
	/// steering, and an arm input of (0, 0), whose parts are read as whole numbers.
	/// </summary>
	static void Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0]) : 20;
		int steer = args.Length > 1 ? int.Parse(args[1]) : 0;
		var arm = new Vector2(args.Length > 2 ? int.Parse(args[2]) : 0, args.Length > 3 ? int.Parse(args[3]) : 0);

		// Prefab makes a template outside the running scene, so its scripts get no Awake, Start or
		// updates; only copies made by Instantiate join the loop, carrying the fields set here.
		GameObject shard = Prefab("Shard");
		shard.AddComponent<Rigidbody2D>();
		shard.AddComponent<CircleCollider2D>().radius = 0.1f;
		shard.AddComponent<SpriteRenderer>();
		shard.AddComponent<MoveForward>().Speed = 4;
		shard.AddComponent<ProjectileCollision>();
		shard.AddComponent<DestroyTimer>().Countdown = 4;
		shard.AddComponent<RotateFacingMovement>();

		// Called twice so each ConvertToPlayerProjectile setting has its own template; both share
		// the one shard template.
		GameObject burst = Burst(shard, false);
		GameObject popper = Prefab("PopperDrop");
		PopperDrop drop = popper.AddComponent<PopperDrop>();
		drop.VertProximityToExplode = 4;
		drop.ExplosionPrefab = burst.transform;
		drop.ConvertedExplosionPrefab = Burst(shard, true).transform;
		popper.AddComponent<DestroyBehind>();

		GameObject monster = Prefab("Monster", "Monster");
		monster.AddComponent<Rigidbody2D>();
		monster.AddComponent<CircleCollider2D>().radius = 0.4f;
		monster.AddComponent<SpriteRenderer>();
		monster.AddComponent<StunController>();
		FlyingMovementController flying = monster.AddComponent<FlyingMovementController>();
		flying.HorizSpeed = 2;
		flying.VertSpeed = 1;
		flying.HorizAccel = flying.VertAccel = 0.2f;
		flying.VertLockedRelativeToPlayer = true;
		// A ChanceFlipHoriz of 1 mirrors the horizontal movement and 0 never does; 0.5 splits the
		// odds.
		flying.ChanceFlipHoriz = 0.5f;
		flying.Moves = new List<MovementEntry> {
			new MovementEntry { time = 0, direction = new Vector2(1, 0.5f), angle = 180 },
			new MovementEntry { time = 2, direction = new Vector2(-1, 0.5f), angle = 160 } };
		MonsterStatus status = monster.AddComponent<MonsterStatus>();
		status.Health = 2;
		status.DeathClip = Clip("monster death");
		monster.AddComponent<MonsterCollision>();
		Spawner spawner = monster.AddComponent<Spawner>();
		spawner.SpawnPrefab = popper.transform;
		spawner.SpawnDelay = 2;
		spawner.EnergyCost = 1;
		spawner.EnergyIncomePerSec = 0.5f;
		spawner.EnergyStartingPool = 1;
		// Spawning needs the player between TooClose and TooFar, here 1 to 12 away; the starting
		// pool of 1 pays for one spawn at cost 1.
		spawner.TooClose = 1;
		spawner.TooFar = 12;
		monster.AddComponent<DestroyBehind>();

		GameObject wave = Prefab("Wave");
		CircleCollider2D area = wave.AddComponent<CircleCollider2D>();
		area.isTrigger = true;
		area.radius = 3;
		// Entry positions are offsets from the wave object, whose StartupDelay is handed to each
		// spawned flyer; the wave removes itself once the player enters its radius 3 trigger.
		WaveTrigger trigger = wave.AddComponent<WaveTrigger>();
		trigger.StartupDelay = 0.5f;
		trigger.Wave = new List<WaveEntry> {
			new WaveEntry { position = new Vector2(-1, 3), prefab = monster.transform },
			new WaveEntry { position = new Vector2(1, 4), prefab = monster.transform } };
		wave.AddComponent<DestroyBehind>();

		GameObject wall = Prefab("Wall", "Wall");
		wall.AddComponent<CircleCollider2D>().radius = 0.64f;
		wall.AddComponent<DestroyBehind>();
		GameObject background = Prefab("Background");
		// The background moves 0.5 of each move of the main camera.
		background.AddComponent<Parallax>().FollowFactor = 0.5f;
		background.AddComponent<DestroyBehind>();
		// The controller copies this marker when the player is hurt and aims its TrailTarget at
		// the player; the timer removes the copy a second later.
		GameObject damage = Prefab("PlayerDamage");
		damage.AddComponent<TrailTarget>().TrailRate = 1;
		damage.AddComponent<DestroyTimer>().Countdown = 1;

		// The player and its arm are built straight into the scene, so each AddComponent on them
		// calls Awake at once.
		var player = new GameObject("Player") { tag = "Player" };
		player.AddComponent<Rigidbody2D>();
		player.AddComponent<CircleCollider2D>().radius = 0.3f;
		player.AddComponent<PlayerStatus>().InitialMaxHealth = 5;
		PlayerMovementController move = player.AddComponent<PlayerMovementController>();
		move.BaseForwardSpeed = 4;
		move.Accel = 10;
		move.SteerThrust = 3;
		move.TurnRampupTime = 0.5f;
		move.MoveInput = new Vector2(steer, 0);
		var mirror = new GameObject("Arm") { tag = "Mirror" };
		mirror.transform.parent = player.transform;
		// The arm has no body of its own, so it moves with the player's, and contacts between it
		// and the player's collider are skipped.
		mirror.AddComponent<CircleCollider2D>().radius = 0.25f;
		mirror.AddComponent<SwingArmJuice>().BounceClip = Clip("bounce");
		SwingArmControl swing = player.AddComponent<SwingArmControl>();
		swing.SwingArm = mirror.transform;
		swing.RotationSpdDegPerSec = 360;
		swing.RampupTime = 0.3f;
		swing.PlayerInput = arm;

		var camera = new GameObject("Main Camera");
		CameraFollow follow = camera.AddComponent<CameraFollow>();
		follow.Player = player.transform;
		follow.VOffSet = 3;

		// The controller is loaded like a scene object: its fields are set before its Awake.
		GameObject master = Prefab("GameController");
		GameController gc = master.AddComponent<GameController>();
		gc.Player = player.transform;
		gc.WallPrefabs = new List<Transform> { wall.transform };
		gc.BackgroundPrefabs = new List<Transform> { background.transform };
		gc.Waves = new List<WaveDepths> { new WaveDepths { FirstDepth = 0, LastDepth = 99, WavePrefab = wave.transform } };
		gc.PlayerDamagePrefab = damage.transform;
		gc.PlayerDamageClip = Clip("player hurt");
		gc.ShootingAudio = gc.RewardAudio = gc.DamageAudio = master.AddComponent<AudioSource>();
		gc.Volume = 0.8f;
		Generator generator = master.AddComponent<Generator>();
		generator.LeadDistance = 20;
		generator.GenerationInterval = 10;
		// Instantiate copies the template into the scene and only then calls Awake, so the
		// controller's Awake sees every field set above and builds level 1; gc now names the live
		// copy, as the template never runs. Player still points at the real player, while the
		// AudioSource fields point at the copy's own source.
		gc = ((GameObject)UnityEngine.Object.Instantiate(master)).GetComponent<GameController>();

		PlayerStatus health = player.GetComponent<PlayerStatus>();
		// Prints once per whole second, so a length such as 2.5 gives two lines and leaves the
		// last half second unrun.
		for (int second = 1; second <= seconds; second++) {
			Host.Run(1);
			Console.WriteLine("t={0:0.0} player={1} health={2} difficulty={3} objects={4}",
				Time.time, (Vector2)player.transform.position, health.Health, gc.DifficultyLevel, Host.Scene.Count());
		}
	}

	static GameObject Burst(GameObject shard, bool converted)
	{
		GameObject prefab = Prefab("Burst");
		// Set on the template, this rotation reaches every copy, since Instantiate places each
		// copy at its source's world rotation.
		prefab.transform.eulerAngles = new Vector3(0, 0, 180);
		Burst burst = prefab.AddComponent<Burst>();
		burst.ShardPrefab = shard.transform;
		burst.Count = 6;
		burst.ArcDeg = 120;
		burst.SpredDist = 0.3f;
		burst.Speed = 4;
		burst.Duration = 0.3f;
		burst.BurstClip = Clip("burst");
		burst.ConvertToPlayerProjectile = converted;
		return prefab;
	}

	static GameObject Prefab(string name, string tag = "Untagged")
	{
		GameObject prefab = Host.Prefab(name);
		prefab.tag = tag;
		return prefab;
	}

	/// <summary>
	/// The clip's name is all that the console sound line prints, so it is what tells the sounds
	/// apart.
	/// </summary>
	static AudioClip Clip(string name) { return new AudioClip { name = name }; }
}
