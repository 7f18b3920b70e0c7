// Stand-in for the Unity host's loop (UnityEngine is the host and is not rebuilt): the scene,
// the fixed step with its lifecycle calls, physics and contacts, Instantiate and Destroy.
// The example and the tests play Unity's part through Prefab, Step, Run and NewScene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static int steps;
		static readonly List<Object> doomed = new List<Object>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// The objects of the running scene.
		public static IEnumerable<GameObject> Scene { get { return objects.Where(o => o.Live); } }

		public static void NewScene()
		{
			objects.Clear();
			doomed.Clear();
			touching.Clear();
			steps = 0;
		}

		// A prefab template: outside the scene, gets no calls until a copy is instantiated.
		public static GameObject Prefab(string name) { return new GameObject(name, true); }

		public static void Run(float seconds)
		{
			for (int i = Mathf.RoundToInt(seconds / Time.fixedDeltaTime); i > 0; i--) Step();
		}

		public static void Step()
		{
			List<GameObject> scene = Scene.ToList();
			foreach (GameObject o in scene) {
				foreach (MonoBehaviour c in o.components.OfType<MonoBehaviour>().ToArray()) {
					if (!c.started) {
						c.started = true;
						Call(c, "Start");
					}
				}
				o.started = true;
			}
			Each(scene, "FixedUpdate");
			Physics();
			// Update and LateUpdate run once per 0.02 s physics step here, right after the
			// contacts, while Unity runs them once per rendered frame.
			Each(scene, "Update");
			Each(scene, "LateUpdate");
			while (doomed.Count > 0) {
				Object o = doomed[0];
				doomed.RemoveAt(0);
				if (o is GameObject go) {
					Remove(go);
				} else if (((Component)o).gameObject.components.Remove((Component)o)) {
					Call((Component)o, "OnDestroy");
				}
			}
			steps++;
		}

		static void Each(List<GameObject> scene, string method)
		{
			foreach (GameObject o in scene) {
				foreach (MonoBehaviour c in o.components.OfType<MonoBehaviour>().ToArray()) {
					if (c.started) Call(c, method);
				}
			}
		}

		static void Physics()
		{
			float dt = Time.fixedDeltaTime;
			List<GameObject> scene = Scene.Where(o => o.started).ToList();
			foreach (Rigidbody2D body in scene.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null)) {
				// Only added force changes velocity: unlike Unity's Rigidbody2D there is no
				// gravity, drag or collision response, so bodies pass through each other and only
				// receive the messages.
				body.velocity += body.force / body.mass * dt;
				body.force = new Vector2(0, 0);
				body.transform.position += (Vector3)(body.velocity * dt);
			}

			List<Collider2D> colliders = scene.Where(o => !o.destroying).SelectMany(o => o.components.OfType<Collider2D>()).ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			var entered = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider2D a = colliders[i], b = colliders[j];
					Rigidbody2D bodyA = Body(a.transform), bodyB = Body(b.transform);
					if (a.gameObject == b.gameObject || bodyA == bodyB) continue;
					Vector2 gap = a.transform.position - b.transform.position;
					// Overlap uses circle radii alone and treats any other collider as a point,
					// unlike Unity's shaped colliders.
					if (gap.magnitude >= Radius(a) + Radius(b)) continue;
					now.Add((a, b));
					if (!touching.Contains((a, b))) entered.Add((a, b));
				}
			}
			touching = now;

			foreach ((Collider2D a, Collider2D b) in entered) {
				if (a.gameObject.destroying || b.gameObject.destroying) continue;
				if (a.isTrigger || b.isTrigger) {
					Send(a.gameObject, "OnTriggerEnter2D", b);
					Send(b.gameObject, "OnTriggerEnter2D", a);
				} else {
					Vector2 point = ((Vector2)a.transform.position + (Vector2)b.transform.position) / 2;
					Send(a.gameObject, "OnCollisionEnter2D", Contact(b.gameObject, point));
					Send(b.gameObject, "OnCollisionEnter2D", Contact(a.gameObject, point));
				}
			}
		}

		// The body that a collider moves with: its own or its nearest parent's.
		static Rigidbody2D Body(Transform t)
		{
			return t == null ? null : t.GetComponent<Rigidbody2D>() ?? Body(t.parent);
		}

		static float Radius(Collider2D c)
		{
			CircleCollider2D circle = c as CircleCollider2D;
			return circle == null ? 0 : circle.radius;
		}

		static Collision2D Contact(GameObject other, Vector2 point)
		{
			return new Collision2D { gameObject = other, contacts = new[] { new ContactPoint2D { point = point } } };
		}

		static void Send(GameObject o, string method, object arg)
		{
			foreach (Component c in o.components.ToArray()) Call(c, method, arg);
		}

		// Calls a script's method by name, as Unity does; a missing method is skipped.
		internal static void Call(Component c, string method, params object[] args)
		{
			MethodInfo m;
			if (!methods.TryGetValue((c.GetType(), method), out m)) {
				m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				methods[(c.GetType(), method)] = m;
			}
			if (m == null || m.GetParameters().Length != args.Length) return;
			try {
				m.Invoke(c, args);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		internal static void Destroy(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go != null) go.destroying = true;
			doomed.Add(obj);
		}

		static void Remove(GameObject go)
		{
			if (go.gone) return;
			go.gone = true;
			foreach (Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
			foreach (Component c in go.components.ToArray()) Call(c, "OnDestroy");
			objects.Remove(go);
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
		}

		// Instantiate: copies the whole object with its children and components into the scene.
		internal static Object Copy(Object original)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var sources = new List<Component>();
			GameObject copy = CopyTree(src, null, map, sources);
			copy.transform.localPos = src.transform.position;
			copy.transform.localAngle = src.transform.eulerAngles.z;
			foreach (Component c in sources) CopyFields(c, map[c], map);
			foreach (Component c in sources) Call((Component)map[c], "Awake");
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
		{
			// The copy keeps its source's name, unlike Unity, which appends "(Clone)".
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPos = src.transform.localPos;
			go.transform.localAngle = src.transform.localAngle;
			go.transform.localScale = src.transform.localScale;
			if (parent != null) {
				go.transform.parentT = parent;
				parent.children.Add(go.transform);
			}
			foreach (Component c in src.components.Where(c => !(c is Transform))) {
				var d = (Component)Activator.CreateInstance(c.GetType());
				go.Attach(d);
				map[c] = d;
				sources.Add(c);
			}
			foreach (Transform child in src.transform.children) CopyTree(child.gameObject, go.transform, map, sources);
			return go;
		}

		// Public fields are copied; references inside the copied tree point at the copies.
		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			// Only public fields are copied, NonSerialized ones included; Unity also copies
			// private fields marked SerializeField and skips NonSerialized ones.
			foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
				if (!f.IsInitOnly) f.SetValue(to, CopyValue(f.GetValue(from), map));
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			Object obj = value as Object;
			if (obj != null) return map.TryGetValue(obj, out Object copy) ? copy : obj;
			Type t = value == null ? null : value.GetType();
			if (value is IList && t.IsGenericType) {
				var list = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)value) list.Add(CopyValue(e, map));
				return list;
			}
			if (t != null && t.IsSerializable && !t.IsPrimitive && !t.IsEnum && t.Assembly != typeof(object).Assembly) {
				object copy = Activator.CreateInstance(t);
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}
	}
}
