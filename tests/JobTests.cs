using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// One short test for each job the game does, through the scripts as the game joins them.
public class JobTests : SceneTest
{
	[Fact]
	public void GameStartMakesLevelOneAndPlacesThePlayer()
	{
		Game();
		Assert.Equal(1, gc.CurrentLevel.Level);
		Assert.Equal(new Vector2(1, 1), (Vector2)player.transform.position);
		var list = new List<float> { 1, 2, 3 };
		// DrawFromAtRandom leaves the list whole, while RemoveFromAtRandom takes out the drawn
		// item, so three items become two.
		Assert.Contains(gc.DrawFromAtRandom(list), list);
		float removed = gc.RemoveFromAtRandom(list);
		Assert.DoesNotContain(removed, list);
		Assert.Equal(2, list.Count);
	}

	[Fact]
	public void HelicopterClimbsAtCappedAccelAndThrustsSideways()
	{
		Game();
		PlayerMovementController move = Add<PlayerMovementController>(player, m => {
			m.BaseForwardSpeed = 5;
			m.Accel = 10;
			m.SteerThrust = 3;
			m.TurnRampupTime = 1;
			m.MoveInput = new Vector2(1, 0);
			m.UpKeyDown = true;
		});
		Rigidbody2D body = player.GetComponent<Rigidbody2D>();
		Host.Step();
		// Climbing at Accel 10 adds 10 × 0.02 = 0.2 to the vertical speed in the first step, and
		// that step also consumes the up key.
		Assert.Equal(0.2f, body.velocity.y, 4);
		Assert.False(move.UpKeyDown);
		Host.Step();
		Assert.Equal(0.9f, body.velocity.x, 2);
		Host.Run(1.2f);
		// After 1.2 more seconds the climb sits just under BaseForwardSpeed 5 and the sideways
		// drift just under SteerThrust 3.
		Assert.InRange(body.velocity.x, 2.5f, 3f);
		Assert.InRange(body.velocity.y, 4.5f, 5f);
	}

	[Fact]
	public void PlayerStartsAtMaxHealthAndTakesDamage()
	{
		Game();
		// One step runs every script's Start before the health is read.
		Host.Step();
		PlayerStatus status = player.GetComponent<PlayerStatus>();
		Assert.Equal(5, status.Health);
		status.TakeDamage(2);
		Assert.Equal(3, status.Health);
	}

	[Fact]
	public void CameraFollowsThePlayersHeight()
	{
		Game();
		GameObject camera = Make("Main Camera");
		Add<CameraFollow>(camera, c => { c.Player = player.transform; c.VOffSet = 2; });
		player.transform.position = new Vector3(3, 7, 0);
		Host.Step();
		// A player at (3, 7) with VOffSet 2 puts the camera at height 9; it follows only 0.3 of
		// the player's x and stays at z -10.
		Assert.Equal(new Vector3(0.9f, 9, -10), camera.transform.position);
	}

	[Fact]
	public void ParallaxMovesWithTheMainCamera()
	{
		GameObject camera = Make("Main Camera");
		GameObject background = Make("Background", x: 5, y: 5);
		Add<Parallax>(background, p => p.FollowFactor = 0.5f);
		// No game controller is needed. The first step starts Parallax with the camera at the
		// origin; moving the camera up 10 then moves the background 0.5 × 10 = 5, from (5, 5) to
		// (5, 10).
		Host.Step();
		camera.transform.position = new Vector3(0, 10, 0);
		Host.Step();
		Assert.Equal(new Vector3(5, 10, 0), background.transform.position);
	}

	[Fact]
	public void LevelIsGeneratedLeadDistanceAhead()
	{
		Game(g => Level(g, 20, "Wall"));
		Host.Run(0.2f);
		// Ten steps are enough for the generator to put a wall at least LeadDistance 20 above the
		// player.
		float frontier = Host.Scene.Where(o => o.tag == "Wall").Max(o => o.transform.position.y);
		Assert.True(frontier >= player.transform.position.y + 20);
		Assert.True(Count("Easy") >= 12);
		// Only the wave with depths 0 to 0 is placed this early; the Hard wave, depths 1 to 5,
		// never appears.
		Assert.Equal(0, Count("Hard"));
		Assert.True(Count("Background") >= 3);
	}

	[Fact]
	public void EnteringAWaveTriggerSpawnsItsEntriesOnce()
	{
		Game();
		GameObject monster = Prefab("Monster");
		monster.AddComponent<FlyingMovementController>();
		GameObject wave = Make("Wave", y: 10);
		Add<CircleCollider2D>(wave, c => { c.isTrigger = true; c.radius = 2; });
		Add<WaveTrigger>(wave, w => {
			w.StartupDelay = 0.5f;
			w.Wave = new List<WaveEntry> {
				new WaveEntry { position = new Vector2(1, 2), prefab = monster.transform },
				new WaveEntry { position = new Vector2(-1, 3), prefab = monster.transform } };
		});
		Host.Step();
		// From its start at (1, 1) the player is about 9 below the wave, too far from its radius 2
		// trigger, so nothing spawns.
		Assert.Equal(0, Count("Monster"));
		player.transform.position = new Vector3(0, 9, 0);
		// At (0, 9), 1 below the wave, the player enters the trigger; entries spawn in list order
		// at the wave's (0, 10) plus their offsets, giving (1, 12) and (-1, 13), and the wave
		// removes itself.
		Host.Step();
		List<GameObject> spawned = Host.Scene.Where(o => o.name == "Monster").ToList();
		Assert.Equal(new Vector3(1, 12, 0), spawned[0].transform.position);
		Assert.Equal(new Vector3(-1, 13, 0), spawned[1].transform.position);
		Assert.Equal(0.5f, spawned[1].GetComponent<FlyingMovementController>().StartupDelay);
		Assert.Null(GameObject.Find("Wave"));
	}

	[Fact]
	public void FlyerFollowsItsMovesLockedToThePlayerAndTurns()
	{
		Game();
		player.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 3);
		Func<float, FlyingMovementController> flyer = chance => {
			GameObject o = Make("Flyer");
			o.AddComponent<Rigidbody2D>();
			return Add<FlyingMovementController>(o, f => {
				f.HorizSpeed = 2;
				f.VertSpeed = 1;
				f.HorizAccel = f.VertAccel = 0.1f;
				f.VertLockedRelativeToPlayer = true;
				f.TurnSpeed = 90;
				f.StartingAngle = 0;
				f.ChanceFlipHoriz = chance;
				f.Moves = new List<MovementEntry> { new MovementEntry { time = 0, direction = new Vector2(1, 0), angle = 90 } };
			});
		};
		FlyingMovementController plain = flyer(0), flipped = flyer(1);
		Host.Run(0.04f);
		Assert.Equal(0.1f, plain.rigidbody2D.velocity.x, 4);
		Assert.Equal(0.2f, plain.rigidbody2D.velocity.y, 4);
		// A flip chance of 1 always mirrors the horizontal speed and 0 never does, which keeps
		// both results fixed.
		Assert.Equal(-0.1f, flipped.rigidbody2D.velocity.x, 4);
		// 1.8 degrees is one 0.02 s step of turning at TurnSpeed 90 from StartingAngle 0 toward
		// the move's angle of 90.
		Assert.Equal(1.8f, plain.transform.eulerAngles.z, 3);
	}

	[Fact]
	public void SpawnerSpawnsWhileItsEnergyLasts()
	{
		Game();
		player.transform.position = new Vector3(0, 5, 0);
		SpawnerRig(1);
		Host.Run(1);
		// With no income set, the starting pool of 1 pays for one spawn at cost 1, so 50 steps
		// still give exactly one, placed at the spawner's origin.
		Assert.Equal(1, Count("Spawn"));
		Assert.Equal(new Vector3(0, 0, 0), GameObject.Find("Spawn").transform.position);
	}

	[Fact]
	public void ProjectileKeepsItsSpeedFacesItsMotionAndExpires()
	{
		Game();
		GameObject shot = Make("Shot");
		shot.AddComponent<Rigidbody2D>().velocity = new Vector2(3, 4);
		Add<MoveForward>(shot, m => m.Speed = 10);
		Add<DestroyTimer>(shot, d => d.Countdown = 0.1f);
		shot.AddComponent<RotateFacingMovement>();
		Host.Step();
		Assert.Equal(6, shot.GetComponent<Rigidbody2D>().velocity.x, 3);
		// MoveForward keeps the direction of (3, 4), whose length is 5, but sets the speed to 10,
		// giving (6, 8).
		Assert.Equal(8, shot.GetComponent<Rigidbody2D>().velocity.y, 3);
		Assert.Equal(323, shot.transform.eulerAngles.z, 3);
		Host.Run(0.2f);
		// The 0.1 s countdown runs out within the next 0.2 s, and Destroy takes effect at the end
		// of its step.
		Assert.Null(GameObject.Find("Shot"));
	}

	[Fact]
	public void ShardHittingThePlayerDamagesMarksAndSounds()
	{
		GameObject marker = Prefab("Marker");
		marker.AddComponent<TrailTarget>();
		Game(g => {
			g.DifficultyLevel = 2;
			g.PlayerDamagePrefab = marker.transform;
			g.PlayerDamageClip = new AudioClip { name = "hurt" };
			g.Volume = 1;
		});
		Shard(1, 1.5f);
		Host.Step();
		Assert.Equal(4, player.GetComponent<PlayerStatus>().Health);
		// The hit costs 1 health, taking it from 5 to 4, and lowers the difficulty by one, from 2
		// to 1.
		Assert.Equal(1, gc.DifficultyLevel);
		Assert.Same(player.transform, GameObject.Find("Marker").GetComponent<TrailTarget>().Target);
		Assert.Contains("[sound] hurt volume 1.1", output.ToString());
		Assert.Null(GameObject.Find("Shard"));
	}

	[Fact]
	public void MonsterHurtsThePlayerAndDiesWithAKill()
	{
		GameObject juice = Prefab("Juice");
		Game(g => g.Volume = 1);
		Host.Run(1.2f);
		GameObject monster = Make("Monster", "Monster", 1, 1.5f);
		Add<MonsterCollision>(monster, m => m.DamageDealt = 2);
		JuiceDropper dropper = Add<JuiceDropper>(monster, d => {
			d.JuicePrefabs = new List<Transform> { juice.transform };
			d.DropTimeSpan = 0.1f;
			d.DropInterval = 1;
		});
		MonsterStatus status = Add<MonsterStatus>(monster, m => {
			m.Health = 2;
			m.DeathClip = new AudioClip { name = "death" };
			m.DamageJuiceDropper = dropper;
		});
		monster.AddComponent<CircleCollider2D>();
		Host.Step();
		// The monster deals DamageDealt 2, so health drops from 5 to 3; the difficulty is already
		// 0 and stays there.
		Assert.Equal(3, player.GetComponent<PlayerStatus>().Health);
		status.TakeDamage(1);
		Assert.True(status.IsStunned());
		Host.Step();
		Assert.Equal(1, Count("Juice"));
		status.TakeDamage(1);
		Assert.True(status.IsDead());
		// The second point of damage kills the monster and reports a kill, raising the difficulty
		// from 0 to 1.
		Assert.Equal(1, gc.DifficultyLevel);
		Assert.Contains("[sound] death volume 1", output.ToString());
		Host.Step();
		Assert.Null(GameObject.Find("Monster"));
	}

	[Fact]
	public void DifficultyBoxShowsTheLevelWithAPop()
	{
		Game();
		Sprite empty = new Sprite(), full = new Sprite();
		GameObject box = Make("Box");
		SpriteRenderer rend = box.AddComponent<SpriteRenderer>();
		Add<DifficultyBox>(box, d => { d.LevelToShow = 1; d.EmptyBox = empty; d.FullBox = full; });
		Host.Run(0.5f);
		Assert.Same(empty, rend.sprite);
		Assert.Equal(1, box.transform.localScale.x, 3);
		gc.ReportKill();
		Host.Step();
		Assert.Same(full, rend.sprite);
		// The kill raises the difficulty to 1, which fills the box for LevelToShow 1 and pops its
		// scale to 1.5.
		Assert.Equal(1.5f, box.transform.localScale.x);
		gc.ReportPlayerHit();
		gc.ReportPlayerHit();
		// Two hits from 1 stop at 0, since ReportPlayerHit never goes below zero.
		Assert.Equal(0, gc.DifficultyLevel);
		Host.Step();
		Assert.Same(empty, rend.sprite);
	}

	[Fact]
	public void MirrorArmTurnsToItsInputAndBouncesShards()
	{
		Game(g => g.Volume = 1);
		GameObject arm = Make("Arm", "Mirror");
		// Setting the parent keeps the arm's world position; with no body of its own the arm moves
		// with the player's and never collides with the player.
		arm.transform.parent = player.transform;
		arm.AddComponent<CircleCollider2D>().radius = 0.5f;
		Add<SwingArmJuice>(arm, j => j.BounceClip = new AudioClip { name = "bounce" });
		Add<SwingArmControl>(player, s => {
			s.SwingArm = arm.transform;
			s.RotationSpdDegPerSec = 90;
			s.RampupTime = 1;
			s.PlayerInput = new Vector2(1, 1);
		});
		Host.Step();
		Assert.Equal(359.46f, arm.transform.eulerAngles.z, 2);
		Assert.Equal(1.1f, arm.transform.position.y, 4);
		ProjectileCollision shard = Shard(1, 1.65f, 0.1f);
		Host.Step();
		// The bounce squashes the arm to a scale of 1.5 by 0.7 and plays the bounce clip; one step
		// later the shard is on the PlayerProjectile layer at speed 10.
		Assert.Equal(new Vector3(1.5f, 0.7f, 0), arm.transform.localScale);
		Assert.Contains("[sound] bounce volume 1", output.ToString());
		Host.Step();
		Assert.Equal(LayerMask.NameToLayer("PlayerProjectile"), shard.gameObject.layer);
		Assert.Equal(10, shard.GetComponent<MoveForward>().Speed);
	}

	[Fact]
	public void PopperDropBurstsIntoShardsNearThePlayer()
	{
		Game();
		GameObject shard = Prefab("Shard");
		shard.AddComponent<Rigidbody2D>();
		GameObject burst = Prefab("Burst");
		Add<Burst>(burst, b => { b.ShardPrefab = shard.transform; b.Count = 4; b.ArcDeg = 90; b.Speed = 2; b.Duration = 0.1f; });
		Add<PopperDrop>(Make("Drop", y: 6), p => { p.VertProximityToExplode = 3; p.ExplosionPrefab = burst.transform; });
		Host.Step();
		// From the start height of 1 the player is 5 below the drop, beyond VertProximityToExplode
		// 3.
		Assert.NotNull(GameObject.Find("Drop"));
		player.transform.position = new Vector3(1, 4, 0);
		Host.Step();
		Assert.Null(GameObject.Find("Drop"));
		// At (1, 4) the gap is 2, so a burst replaces the drop at the drop's own position, (0, 6).
		Assert.Equal(new Vector3(0, 6, 0), GameObject.Find("Burst").transform.position);
		Host.Run(0.2f);
		Assert.Null(GameObject.Find("Burst"));
		List<GameObject> shards = Host.Scene.Where(o => o.name == "Shard").ToList();
		Assert.Equal(4, shards.Count);
		// After its 0.1 s Duration the burst is gone, leaving Count 4 shards, each moving at Speed
		// 2.
		Assert.All(shards, s => Assert.Equal(2, s.GetComponent<Rigidbody2D>().velocity.magnitude, 3));
	}

	[Fact]
	public void DropsAndJuiceSpawnMoveAndDie()
	{
		Game();
		GameObject juice = Prefab("Juice");
		Add<JuiceLifeCycle>(juice, j => { j.LifeSpan = 0.5f; j.MoveTime = 0.2f; j.MoveVector = new Vector2(0, 5); j.Splatter = new Vector2(2, 2); });
		GameObject loot = Prefab("Loot");
		GameObject crate = Make("Crate", x: 2, y: 2);
		Add<DropOnDestroy>(crate, d => d.Drops = new List<Transform> { loot.transform });
		// A dropper at scene start drops nothing until it is started.
		Add<JuiceDropper>(Make("Idle"), d => {
			d.JuicePrefabs = new List<Transform> { juice.transform };
			d.DropTimeSpan = 1;
			d.DropInterval = 0.1f;
		});
		Host.Run(1.2f);
		Assert.Equal(0, Count("Juice"));
		JuiceDropper dropper = Add<JuiceDropper>(Make("Dropper", x: 5, y: 5), d => {
			d.JuicePrefabs = new List<Transform> { juice.transform };
			d.DropTimeSpan = 0.1f;
			d.DropInterval = 1;
		});
		dropper.StartDropping();
		Host.Run(0.3f);
		// Within 0.3 s the started dropper makes exactly one drop, since DropTimeSpan 0.1 is
		// shorter than DropInterval 1.
		Assert.Equal(1, Count("Juice"));
		Vector3 moved = GameObject.Find("Juice").transform.position - new Vector3(5, 5, 0);
		Assert.InRange(moved.x, -0.2f, 0.2f);
		Assert.InRange(moved.y, 0.75f, 1.35f);
		Host.Run(0.5f);
		// Its LifeSpan of 0.5 has ended within the next 0.5 seconds.
		Assert.Equal(0, Count("Juice"));

		UnityEngine.Object.Destroy(crate);
		Host.Step();
		Transform drop = GameObject.Find("Loot").transform;
		// Destroying the crate runs its OnDestroy at the end of the step, which leaves the loot
		// 0.75 from the crate's (2, 2) and records it in the level's Transforms.
		Assert.Equal(0.75f, (drop.position - new Vector3(2, 2, 0)).magnitude, 4);
		Assert.Contains(drop, gc.CurrentLevel.Transforms);
	}

	[Fact]
	public void GunReloadsFiresWithFlashAndKickbackAndSwitches()
	{
		Game();
		GunSubController gun = GunRig(new Gun { Ammo = 2, ReloadTime = 0.5f, RefireDelay = 0.1f, Range = 10, Kickback = 0.5f, Kicktime = 0.1f, MuzzleFlashPrefab = Prefab("Flash").transform });
		Transform bar = GameObject.Find("ReloadBar").transform;
		Host.Run(0.04f);
		Assert.True(bar.renderer.enabled);
		Assert.Equal(0.48f, bar.localScale.x, 3);
		Host.Run(0.6f);
		Assert.False(bar.renderer.enabled);
		gun.PullTrigger();
		Host.Step();
		Host.Step();
		GameObject bullet = GameObject.Find("Bullet");
		// The gun at the origin aims at (0, 10), straight up, so the bullet leaves at MuzzleSpeed
		// 20 along y, and its lifetime is Range 10 / MuzzleSpeed 20 = 0.5 s.
		Assert.Equal(new Vector2(0, 20), bullet.GetComponent<Rigidbody2D>().velocity);
		Assert.Equal(0.5f, bullet.GetComponent<DestroyTimer>().Countdown);
		Assert.NotNull(GameObject.Find("Flash"));
		Assert.Equal(1, gun.gunInfo.loadedAmmo);
		Host.Run(0.2f);
		// Kickback 0.5 pushes the gun back down, opposite its aim, by the full 0.5 once Kicktime
		// 0.1 has passed.
		Assert.Equal(-0.5f, gun.transform.position.y, 3);
		gun.HandleSwitch();
		Assert.True(gun.gunInfo.isFull());
	}

	[Fact]
	public void SmallBehavioursDoTheirOneThing()
	{
		Game();
		Make("Behind", y: -30).AddComponent<DestroyBehind>();
		GameObject spinner = Make("Spinner");
		Add<Spin>(spinner, s => s.SpinSpeedDegPerSec = 90);
		GameObject grower = Make("Grower");
		Add<ScaleIn>(grower, s => { s.StartScale = new Vector3(0, 0, 0); s.ScaleTime = 0.2f; });
		GameObject trail = Make("Trail", x: 3);
		Add<TrailTarget>(trail, t => { t.Target = player.transform; t.TrailRate = 1; });
		GameObject walker = Make("Walker", x: -5);
		walker.AddComponent<Rigidbody2D>();
		Add<BasicMoveController>(walker, b => { b.WalkSpeed = 2; b.TargetPoint = new Vector2(-5, 10); b.RotateToMovement = true; });
		GameObject box = Make("TestBox", x: 1, y: 1.5f);
		box.AddComponent<CircleCollider2D>();
		Add<TestBoxCollision>(box, t => t.WinResult = true);
		Host.Step();
		Assert.Equal(0, grower.transform.localScale.x);
		Host.Run(1);
		// Behind, at y -30, lies far below the player and is removed.
		Assert.Null(GameObject.Find("Behind"));
		// One step plus 50 more at 90 degrees a second gives 51 × 1.8 = 91.8.
		Assert.Equal(91.8f, spinner.transform.eulerAngles.z, 1);
		// ScaleTime 0.2 has long passed, so the grower is back at full scale.
		Assert.Equal(1, grower.transform.localScale.x, 3);
		Assert.Equal(3, trail.transform.position.x);
		Assert.Equal(-1, trail.transform.position.y, 1);
		// The walker at (-5, 0) heads straight up toward (-5, 10) at WalkSpeed 2.
		Assert.Equal(new Vector2(0, 2), walker.GetComponent<Rigidbody2D>().velocity);
		Assert.True(gc.CurrentLevel.Over);
		// The test box touching the player at (1, 1.5) ends the level, and WinResult makes it a
		// victory.
		Assert.True(gc.CurrentLevel.Victory);
	}

	// A generator with the given wall pieces and an easy (depth 0) and a hard (1 to 5) wave.
	internal static void Level(GameController g, float lead, params string[] walls)
	{
		// Each wall template is tagged Wall, which is how LevelIsGeneratedLeadDistanceAhead finds
		// the generated walls.
		g.WallPrefabs = walls.Select(w => Prefab(w, "Wall").transform).ToList();
		g.BackgroundPrefabs = new List<Transform> { Prefab("Background").transform };
		g.Waves = new List<WaveDepths> {
			new WaveDepths { FirstDepth = 0, LastDepth = 0, WavePrefab = Prefab("Easy").transform },
			new WaveDepths { FirstDepth = 1, LastDepth = 5, WavePrefab = Prefab("Hard").transform } };
		Add<Generator>(g.gameObject, gen => { gen.LeadDistance = lead; gen.GenerationInterval = 10; });
	}

	// A spawner at the origin that spawns every 0.1 s at a cost of 1, with the player 2 to 10 away.
	internal static void SpawnerRig(float pool)
	{
		Add<Spawner>(Make("Spawner"), s => {
			s.SpawnPrefab = Prefab("Spawn").transform;
			s.SpawnDelay = 0.1f;
			s.EnergyCost = 1;
			s.EnergyStartingPool = pool;
			s.TooClose = 2;
			s.TooFar = 10;
		});
	}

	// A holder with a gun child and its fire point, a reload bar and a secondary gun.
	internal static GunSubController GunRig(Gun primary)
	{
		GameObject holder = Make("Holder");
		GameObject barrel = Make("Gun");
		barrel.transform.parent = holder.transform;
		Make("FirePoint").transform.parent = barrel.transform;
		Make("ReloadBar").AddComponent<SpriteRenderer>();
		GameObject bullet = Prefab("Bullet");
		bullet.AddComponent<Rigidbody2D>();
		bullet.AddComponent<DestroyTimer>();
		// The bullet template carries a DestroyTimer whose countdown is set on firing, as
		// GunReloadsFiresWithFlashAndKickbackAndSwitches checks.
		primary.Projectile = bullet.transform;
		primary.MuzzleSpeed = 20;
		GunSubController gun = Add<GunSubController>(holder, g => {
			g.gun = barrel.transform;
			g.ReloadBar = GameObject.Find("ReloadBar").transform;
			g.gunInfo = primary;
			g.secondaryInfo = new Gun { Projectile = Prefab("Grenade").transform, MuzzleSpeed = 10, Ammo = 1 };
		});
		gun.AimPoint = new Vector2(0, 10);
		return gun;
	}
}
