/*
 * Each test checks one game rule by building a scene with the SceneTest helpers, advancing the
 * Host clock with Step or Run, and then asserting on counts of objects by name, on component
 * state, or on the captured console output. Every test calls Game first so that player and gc
 * exist. Game's optional setter changes the controller template before it is instantiated, so
 * settings such as DifficultyLevel are already in place when the instance loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules, branches and error paths that the jobs rest on.
public class RuleTests : SceneTest
{
	[Fact]
	public void GunEmptyMagazineWinsOverAQueuedShot()
	{
		Game();
		GunSubController gun = JobTests.GunRig(new Gun { Ammo = 1, ReloadTime = 0.5f, RefireDelay = 0.1f });
		// Runs longer than the 0.5 second ReloadTime so that the gun can fire before the trigger
		// is pulled.
		Host.Run(0.6f);
		gun.PullTrigger();
		// Pulls the trigger on each of twenty steps, yet with Ammo 1 only one Bullet may appear.
		for (int i = 0; i < 20; i++) {
			Host.Step();
			gun.PullTrigger();
		}
		Assert.Equal(1, Count("Bullet"));
	}

	[Fact]
	public void GunSecondaryFiresDuringAReload()
	{
		Game();
		GunSubController gun = JobTests.GunRig(new Gun { Ammo = 1, ReloadTime = 0.5f });
		// Takes a single Step rather than running past ReloadTime, so the secondary is triggered
		// while the primary is still reloading.
		Host.Step();
		gun.PullSecondaryTrigger();
		gun.PullTrigger();
		Host.Step();
		Assert.Equal(1, Count("Grenade"));
		Assert.Equal(0, Count("Bullet"));
		// Checks that the grenade used up the secondary's loaded ammo.
		Assert.Equal(0, gun.secondaryInfo.loadedAmmo);
	}

	[Fact]
	public void AutomaticGunRefiresUntilEmpty()
	{
		Game();
		GunSubController gun = JobTests.GunRig(new Gun { Ammo = 3, ReloadTime = 0.5f, RefireDelay = 0.1f, Automatic = true });
		Host.Run(0.6f);
		gun.PullTrigger();
		// With RefireDelay 0.1, shots at 0, 0.1 and 0.2 seconds fit within 0.45 seconds, and Ammo
		// 3 caps the count at three.
		Host.Run(0.45f);
		Assert.Equal(3, Count("Bullet"));
		Assert.True(gun.gunInfo.isEmpty());
	}

	[Fact]
	public void DisabledGunIsLoweredAndDropsItsQueuedShot()
	{
		Game();
		GunSubController gun = JobTests.GunRig(new Gun { Ammo = 2, ReloadTime = 0.5f });
		Host.Run(0.6f);
		gun.PullTrigger();
		// Disables the gun after the trigger pull but before the step that would fire the shot.
		gun.Disabled = true;
		Host.Step();
		Assert.Equal(-0.1f, gun.gun.localPosition.y, 4);
		gun.Disabled = false;
		Host.Step();
		Assert.Equal(0, Count("Bullet"));
	}

	[Fact]
	public void GeneratorDrawsWavesForTheDifficultyFromTheOldFrontier()
	{
		Game(g => {
			g.DifficultyLevel = 3;
			JobTests.Level(g, 5, "WallA", "WallB");
		});
		Host.Run(0.1f);
		List<GameObject> walls = Host.Scene.Where(o => o.tag == "Wall").ToList();
		Assert.Equal(8, walls.Count);
		Assert.Equal(10.24f, walls.Max(w => w.transform.position.y), 3);
		Assert.Equal(0, Count("Easy"));
		// Min throws on an empty sequence, so this also requires at least one object named Hard to
		// exist.
		Assert.Equal(0, Host.Scene.Where(o => o.name == "Hard").Min(o => o.transform.position.y));
		// Each wall of a pair is drawn on its own.
		Assert.Contains(walls, r => r.transform.position.x > 0 && walls.Any(l => l.transform.position.x < 0
			&& l.transform.position.y == r.transform.position.y && l.name != r.name));
	}

	[Fact]
	public void ConvertedShardBouncesOnceOffAWallAndSparesThePlayer()
	{
		Game(g => g.DifficultyLevel = 1);
		ProjectileCollision shard = Shard(-5, 1);
		shard.ExplosionPrefab = Prefab("Explosion").transform;
		shard.ConvertProjectile();
		Host.Step();
		// Each wall is placed exactly on the shard at (-5, 1), so the two overlap on the next
		// step.
		Make("Wall", "Wall", -5, 1).AddComponent<CircleCollider2D>();
		Host.Step();
		// output holds all console text captured since the constructor, so later Contains checks
		// also see earlier messages.
		Assert.Contains("Projectile bouncing off wall", output.ToString());
		Make("Wall", "Wall", -5, 1).AddComponent<CircleCollider2D>();
		Host.Step();
		Assert.Contains("Ignoring fall-thru", output.ToString());
		Host.Run(0.1f);
		// A third wall, placed after 0.1 seconds, ends the shard, and one Explosion is expected.
		Make("Wall", "Wall", -5, 1).AddComponent<CircleCollider2D>();
		Host.Step();
		Assert.Equal(0, Count("Shard"));
		Assert.Equal(1, Count("Explosion"));

		ProjectileCollision friendly = Shard(-5, -5);
		friendly.ConvertProjectile();
		Host.Step();
		friendly.transform.position = player.transform.position;
		Host.Step();
		// 5 is the InitialMaxHealth set in Game, so the converted shard did no damage, and
		// difficulty stays at 1.
		Assert.Equal(5, player.GetComponent<PlayerStatus>().Health);
		Assert.Equal(1, gc.DifficultyLevel);
		Assert.Equal(0, Count("Shard"));
	}

	[Fact]
	public void ShardOnAMonsterStunsKnocksBackAndConvertedPopsAPopper()
	{
		Game();
		GameObject monster = Make("Monster", "Monster", -5, 5);
		SpriteRenderer rend = monster.AddComponent<SpriteRenderer>();
		// A red tint is set so the test can check it turns white while stunned and comes back
		// afterwards.
		rend.color = new Color(1, 0, 0, 1);
		monster.AddComponent<StunController>();
		MonsterStatus status = Add<MonsterStatus>(monster, m => m.Health = 3);
		monster.AddComponent<CircleCollider2D>();
		GameObject popper = Make("Popper", "Monster", 5, 5);
		popper.AddComponent<MonsterStatus>().Health = 5;
		Add<PopperDrop>(popper, p => {
			p.VertProximityToExplode = -100;
			p.ConvertedExplosionPrefab = Prefab("Converted").transform;
		});
		popper.AddComponent<CircleCollider2D>();
		Host.Step();
		Shard(-5, 4.5f);
		Shard(5, -5).ConvertProjectile();
		Host.Step();
		Assert.Equal(2, status.Health);
		Assert.True(status.IsStunned());
		Assert.Equal(Color.white, rend.color);
		GameObject.Find("Shard").transform.position = new Vector3(5, 4.5f, 0);
		Host.Run(0.6f);
		Assert.False(status.IsStunned());
		Assert.Equal(new Color(1, 0, 0, 1), rend.color);
		// Knocked one unit down by the hit and a quarter up, away from the shard.
		Assert.Equal(4.25f, monster.transform.position.y, 3);
		Assert.Null(GameObject.Find("Popper"));
		Assert.Equal(1, Count("Converted"));
	}

	[Fact]
	public void BurstSpreadsItsArcAndReleasesConvertedShardsWithinDuration()
	{
		Game();
		GameObject shard = Prefab("Shard");
		shard.AddComponent<Rigidbody2D>();
		shard.AddComponent<MoveForward>();
		shard.AddComponent<ProjectileCollision>();
		GameObject prefab = Prefab("Burst");
		Add<Burst>(prefab, b => { b.ShardPrefab = shard.transform; b.Count = 4; b.ArcDeg = 90; b.SpredDist = 1; b.Duration = 1; b.ConvertToPlayerProjectile = true; });
		Load(prefab).GetComponent<Burst>().DoBurst();
		float[] headings = Host.Scene.Where(o => o.name == "Shard")
			.Select(o => (float)Math.Round(Mathf.Atan2(o.transform.position.y, o.transform.position.x) * 180 / Mathf.PI, 1)).ToArray();
		// Atan2 of each position gives its heading. The four values are 90/4 = 22.5 degrees apart,
		// starting at 45.
		Assert.Equal(new[] { 45f, 67.5f, 90f, 112.5f }, headings);
		Host.Run(0.5f);
		// Halfway through the one-second Duration, only some extra shards have been released
		// beyond the first four.
		Assert.InRange(Count("Shard"), 5, 7);
		Host.Run(0.6f);
		Assert.Equal(8, Count("Shard"));
		Assert.Null(GameObject.Find("Burst"));
		// Four of the eight shards end up on the PlayerProjectile layer.
		Assert.Equal(4, Host.Scene.Count(o => o.layer == LayerMask.NameToLayer("PlayerProjectile")));
	}

	[Fact]
	public void SpawnerWaitsForThePlayerToBeInRange()
	{
		Game();
		JobTests.SpawnerRig(5);
		player.transform.position = new Vector3(0, 1, 0);
		Host.Run(0.5f);
		// The player is moved from y 1 to y 20, and no Spawn may appear in either case.
		player.transform.position = new Vector3(0, 20, 0);
		Host.Run(0.5f);
		Assert.Equal(0, Count("Spawn"));
		player.transform.position = new Vector3(0, 5, 0);
		Host.Run(0.06f);
		Assert.Equal(1, Count("Spawn"));
	}

	[Fact]
	public void NoDropsOnceTheLevelIsOver()
	{
		Game();
		GameObject crate = Make("Crate", x: -5);
		Add<DropOnDestroy>(crate, d => d.Drops = new List<Transform> { Prefab("Loot").transform });
		GameObject box = Make("TestBox", x: 1, y: 1.5f);
		box.AddComponent<CircleCollider2D>();
		box.AddComponent<TestBoxCollision>();
		Host.Step();
		// The overlapping TestBox ends the level without victory in a single step, before the
		// crate is destroyed.
		Assert.True(gc.CurrentLevel.Over);
		Assert.False(gc.CurrentLevel.Victory);
		UnityEngine.Object.Destroy(crate);
		Host.Step();
		Assert.Equal(0, Count("Loot"));
	}
}
