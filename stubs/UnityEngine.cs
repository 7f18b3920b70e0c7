// Stand-in for Unity's scene objects (UnityEngine is the host and is not rebuilt): objects,
// components, a 2D transform and the small components the scripts use. Host.cs runs the loop.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// There is no == overload here, so a destroyed object does not compare equal to null as it
	/// does in Unity.
	/// </summary>
	public class Object
	{
		public virtual string name { get; set; }

		public static Object Instantiate(Object original) { return Host.Copy(original); }

		// Takes effect at the end of the current step.
		public static void Destroy(Object obj) { Host.Destroy(obj); }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal bool prefab, destroying, gone, started;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool prefab)
		{
			this.name = name;
			this.prefab = prefab;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Host.objects.Add(this);
		}

		public Transform transform { get; private set; }

		// In the running scene: not a prefab template (nor inside one) and not destroyed.
		internal bool Live { get { return !gone && !transform.Root.gameObject.prefab; } }

		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			if (Live) Host.Call(c, "Awake");
			return c;
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public static GameObject Find(string name)
		{
			return Host.objects.FirstOrDefault(o => o.Live && o.name == name);
		}

		public void SendMessage(string methodName)
		{
			// A message with no receiver is skipped silently, unlike Unity's SendMessage, which by
			// default logs an error.
			foreach (Component c in components.ToArray()) Host.Call(c, methodName);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
	}

	// 2D transform: rotation about z only; children follow their parent's position and rotation.
	public class Transform : Component
	{
		internal Vector3 localPos;
		internal float localAngle;
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localScale = new Vector3(1, 1, 1);

		internal Transform Root { get { return parentT == null ? this : parentT.Root; } }
		float Angle { get { return parentT == null ? localAngle : parentT.Angle + localAngle; } }

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }

		public Vector3 position
		{
			// Parent scale is ignored when placing children, unlike Unity, where it scales the
			// child's offset.
			get { return parentT == null ? localPos : parentT.position + Rotate(localPos, parentT.Angle); }
			set { localPos = parentT == null ? value : Rotate(value - parentT.position, -parentT.Angle); }
		}

		public Vector3 eulerAngles
		{
			get { return new Vector3(0, 0, Wrap(Angle)); }
			set { localAngle = value.z - (parentT == null ? 0 : parentT.Angle); }
		}

		public Vector3 localEulerAngles
		{
			get { return new Vector3(0, 0, Wrap(localAngle)); }
			set { localAngle = value.z; }
		}

		public Vector3 up { get { return Rotate(new Vector3(0, 1, 0), Angle); } }
		public Vector3 right { get { return Rotate(new Vector3(1, 0, 0), Angle); } }

		// Setting the parent keeps the world position and rotation.
		public Transform parent
		{
			get { return parentT; }
			set
			{
				Vector3 pos = position;
				float angle = Angle;
				if (parentT != null) parentT.children.Remove(this);
				parentT = value;
				if (value != null) value.children.Add(this);
				position = pos;
				eulerAngles = new Vector3(0, 0, angle);
			}
		}

		public Transform Find(string childName) { return children.FirstOrDefault(c => c.name == childName); }

		internal static Vector3 Rotate(Vector3 v, float deg)
		{
			float rad = deg * Mathf.PI / 180;
			float cos = Mathf.Cos(rad), sin = Mathf.Sin(rad);
			return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
		}

		static float Wrap(float deg)
		{
			deg %= 360;
			return deg < 0 ? deg + 360 : deg;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Sprite : Object { }

	public class AudioClip : Object { }

	// The sound device's stand-in: each sound played is one line on the console.
	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip, float volume)
		{
			Console.WriteLine("[sound] " + clip.name + " volume " + volume.ToString("0.##"));
		}
	}

	public static class LayerMask
	{
		static readonly List<string> layers = new List<string> { "Default" };

		// Layers are numbered as they are first named.
		public static int NameToLayer(string layerName)
		{
			// An unknown name gets a new number here, where Unity returns -1.
			if (!layers.Contains(layerName)) layers.Add(layerName);
			return layers.IndexOf(layerName);
		}
	}

	public static class Time
	{
		/// <summary>
		/// Time.time is fixed-step time even during Update, unlike Unity's frame time, and
		/// fixedDeltaTime cannot be set, unlike Unity's.
		/// </summary>
		public static float time { get { return fixedTime; } }
		public static float fixedTime { get { return (float)(Host.steps * 0.02); } }
		public static float fixedDeltaTime { get { return 0.02f; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored, so AddComponent adds no required component, unlike Unity.
		/// </summary>
		public RequireComponent(Type type) { }
	}
}
