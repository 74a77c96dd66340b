// Stand-in for UnityEngine's colliders and 2D physics types: they hold their state; nothing is simulated.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
	}

	/// <summary>A body that is never simulated: a push wakes it for the frame, then it is at rest (asleep).</summary>
	public class Rigidbody2D : Component
	{
		int wokenFrame = -1;
		bool kinematic;
		public bool isKinematic { get { return kinematic; } set { kinematic = value; wokenFrame = Time.frameCount; } }
		public void AddForce(Vector2 force) { wokenFrame = Time.frameCount; }
		public bool IsAwake() { return wokenFrame == Time.frameCount; }
	}

	public class Collider2D : Behaviour { }
	public class CircleCollider2D : Collider2D { }

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}
}
