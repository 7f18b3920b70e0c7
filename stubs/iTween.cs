// Small replacement for the iTween tween library (not iTween's code): each call adds a tween
// component to the target that runs in the host's loop; Stab plays a clip at once.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutQuad, easeOutBack }

	enum Kind { ScaleFrom, MoveBy, PunchScale, ShakePosition }

	static readonly System.Random shake = new System.Random();

	Kind kind;
	Vector3 amount, origin, applied;
	float startTime, time, done;
	EaseType? ease;
	string oncomplete;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	// The scale jumps to "scale" and eases back to the original.
	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		iTween t = Add(target, Kind.ScaleFrom, (Vector3)args["scale"], args);
		t.origin = target.transform.localScale;
		target.transform.localScale = t.amount;
	}

	// Moves by "amount" step by step, adding to any other movement.
	public static void MoveBy(GameObject target, Hashtable args)
	{
		Add(target, Kind.MoveBy, (Vector3)args["amount"], args);
	}

	public static void PunchScale(GameObject target, Vector3 amount, float time)
	{
		Add(target, Kind.PunchScale, amount, Hash("time", time));
	}

	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		Add(target, Kind.ShakePosition, amount, Hash("time", time));
	}

	// Plays the clip once on the given source, else on the target's own.
	public static void Stab(GameObject target, Hashtable args)
	{
		AudioSource source = args["audiosource"] as AudioSource ?? target.GetComponent<AudioSource>() ?? target.AddComponent<AudioSource>();
		source.PlayOneShot((AudioClip)args["audioclip"], args.ContainsKey("volume") ? Convert.ToSingle(args["volume"]) : 1);
	}

	static iTween Add(GameObject target, Kind kind, Vector3 amount, Hashtable args)
	{
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.amount = amount;
		t.time = Convert.ToSingle(args["time"]);
		t.ease = args["easetype"] as EaseType?;
		t.oncomplete = args["oncomplete"] as string;
		t.startTime = Time.time;
		return t;
	}

	void Update()
	{
		float p = time > 0 ? Mathf.Min(1, (Time.time - startTime) / time) : 1;
		float eased = Ease(p);
		Vector3 offset;
		switch (kind) {
		case Kind.ScaleFrom:
			transform.localScale = amount + (origin - amount) * eased;
			break;
		case Kind.MoveBy:
			transform.position += amount * (eased - done);
			done = eased;
			break;
		case Kind.PunchScale:
			// A swing that dies out, ending on the original scale.
			offset = amount * (Mathf.Sin(p * 4 * Mathf.PI) * (1 - p));
			transform.localScale += offset - applied;
			applied = offset;
			break;
		case Kind.ShakePosition:
			offset = new Vector3(amount.x * Jitter(), amount.y * Jitter(), amount.z * Jitter()) * (1 - p);
			transform.position += offset - applied;
			applied = offset;
			break;
		}
		if (p >= 1) {
			Destroy(this);
			if (oncomplete != null) gameObject.SendMessage(oncomplete);
		}
	}

	float Ease(float p)
	{
		if (ease == EaseType.easeOutQuad) return 1 - (1 - p) * (1 - p);
		if (ease == EaseType.easeOutBack) {
			const float s = 1.70158f;
			float q = p - 1;
			return q * q * ((s + 1) * q + s) + 1;
		}
		return p;
	}

	static float Jitter() { return (float)shake.NextDouble() * 2 - 1; }
}
