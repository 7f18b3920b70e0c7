using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's scene is one for the whole process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the host's part for a test: a fresh scene, the player and the controller loaded as a
/// scene would load them, and the console (logs and sounds) captured.
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;
	protected GameObject player;
	protected GameController gc;

	protected SceneTest()
	{
		Host.NewScene();
		Console.SetOut(output);
	}

	public void Dispose() { Console.SetOut(console); }

	protected void Game(Action<GameController> set = null)
	{
		player = Make("Player", "Player");
		player.AddComponent<Rigidbody2D>();
		player.AddComponent<CircleCollider2D>().radius = 0.3f;
		player.AddComponent<PlayerStatus>().InitialMaxHealth = 5;
		GameObject prefab = Prefab("GameController");
		GameController template = prefab.AddComponent<GameController>();
		template.Player = player.transform;
		if (set != null) set(template);
		gc = Load(prefab).GetComponent<GameController>();
		gc.rand = new System.Random(1);
	}

	protected static GameObject Make(string name, string tag = "Untagged", float x = 0, float y = 0)
	{
		var o = new GameObject(name) { tag = tag };
		o.transform.position = new Vector3(x, y, 0);
		return o;
	}

	protected static GameObject Prefab(string name, string tag = "Untagged")
	{
		GameObject o = Host.Prefab(name);
		o.tag = tag;
		return o;
	}

	protected static T Add<T>(GameObject o, Action<T> set) where T : Component, new()
	{
		T c = o.AddComponent<T>();
		set(c);
		return c;
	}

	protected static GameObject Load(GameObject prefab) { return (GameObject)UnityEngine.Object.Instantiate(prefab); }

	protected static int Count(string name) { return Host.Scene.Count(o => o.name == name); }

	// An enemy shard that does not move by itself.
	protected static ProjectileCollision Shard(float x, float y, float radius = 0.3f)
	{
		GameObject shard = Make("Shard", "Untagged", x, y);
		shard.AddComponent<Rigidbody2D>();
		shard.AddComponent<CircleCollider2D>().radius = radius;
		shard.AddComponent<MoveForward>();
		return shard.AddComponent<ProjectileCollision>();
	}
}
