// Stand-in for Unity's 2D physics (UnityEngine is the host and is not rebuilt): a body that
// integrates forces, and circle colliders whose new overlaps Host.cs reports as contacts.
namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1;
		internal Vector2 force;

		public void AddForce(Vector2 f) { force += f; }

		// The force is turned by the body's z angle.
		public void AddRelativeForce(Vector2 f) { force += (Vector2)Transform.Rotate(f, transform.eulerAngles.z); }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	public struct ContactPoint2D
	{
		public Vector2 point;
	}

	public class Collision2D
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public ContactPoint2D[] contacts;
	}
}
