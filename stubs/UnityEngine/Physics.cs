// Stand-in for UnityEngine's colliders and 2D physics. Each fixed step (one a frame, before Update) a non-kinematic
// Rigidbody2D falls under Physics2D.gravity and its forces, and colliders whose world bounds start to overlap get
// OnTriggerEnter / OnTriggerEnter2D (either is a trigger) or OnCollisionEnter2D, on both objects' scripts, as Unity
// sends them. There is no collision response: bodies pass through what they touch.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public Collider() { Simulation.parts.Add(this); }
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0f, -9.81f);
	}

	/// <summary>A body that falls under gravity and is pushed by its forces; it is awake while it moves or was woken this frame.</summary>
	public class Rigidbody2D : Component
	{
		public Rigidbody2D() { Simulation.parts.Add(this); }
		int wokenFrame = -1;
		bool kinematic;
		internal Vector2 force;
		public bool isKinematic { get { return kinematic; } set { kinematic = value; wokenFrame = Time.frameCount; } }
		public Vector2 velocity { get; set; }
		public float gravityScale { get; set; } = 1f;
		public float mass { get; set; } = 1f;
		public void AddForce(Vector2 force) { this.force += force; wokenFrame = Time.frameCount; }
		public bool IsAwake() { return wokenFrame == Time.frameCount || (!kinematic && velocity != Vector2.zero); }
	}

	public class Collider2D : Behaviour
	{
		public Collider2D() { Simulation.parts.Add(this); }
		public bool isTrigger { get; set; }
		internal virtual Bounds Box { get { return new Bounds(transform.position, Vector3.zero); } }
	}
	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		public Vector2 offset { get; set; }
		internal override Bounds Box
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float d = 2f * radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
				return new Bounds(transform.TransformPoint(offset), new Vector3(d, d, 0f));
			}
		}
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}

	/// <summary>The fixed step: moves the bodies, then sends the enter messages of the pairs that started to overlap.</summary>
	internal static class Simulation
	{
		// the colliders and bodies made so far (the destroyed ones leave at the next step)
		internal static readonly List<Component> parts = new List<Component>();
		static HashSet<(Component, Component)> touching = new HashSet<(Component, Component)>();

		internal static void Step(float dt)
		{
			var colliders = new List<(Collider, Bounds)>();
			var colliders2D = new List<(Collider2D, Bounds, Rigidbody2D)>();
			var bodies = new List<Rigidbody2D>();
			parts.RemoveAll(c => c.destroyed);
			foreach (Component c in parts)
			{
				if (c.go == null || !c.go.activeInHierarchy) continue;
				if (c is Rigidbody2D b) bodies.Add(b);
			}
			foreach (Rigidbody2D b in bodies)
			{
				if (b.isKinematic) { b.force = Vector2.zero; continue; }
				b.velocity += (Physics2D.gravity * b.gravityScale + b.force / b.mass) * dt;
				b.force = Vector2.zero;
				b.transform.position += (Vector3)(b.velocity * dt);
			}
			foreach (Component c in parts)
			{
				if (c.go == null || !c.go.activeInHierarchy) continue;
				if (c is Collider c3 && c3.enabled) colliders.Add((c3, c3.bounds));
				else if (c is Collider2D c2 && c2.enabled) colliders2D.Add((c2, c2.Box, Body(c2)));
			}

			var now = new HashSet<(Component, Component)>();
			var enter = new List<(Component, Component, string)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					var (a, ba) = colliders[i];
					var (b, bb) = colliders[j];
					if ((a.isTrigger || b.isTrigger) && Overlap(ba, bb)) Touch(a, b, "OnTriggerEnter", now, enter);
				}
			for (int i = 0; i < colliders2D.Count; i++)
				for (int j = i + 1; j < colliders2D.Count; j++)
				{
					var (a, ba, ra) = colliders2D[i];
					var (b, bb, rb) = colliders2D[j];
					// Unity pairs 2D colliders only through a body: any body for a trigger, a moving (non-kinematic) one for a collision.
					if (ra == null && rb == null) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
					if (Overlap(ba, bb)) Touch(a, b, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", now, enter);
				}
			touching = now;
			foreach (var (a, b, message) in enter)
			{
				Send(a, b, message);
				Send(b, a, message);
			}
		}

		static void Touch(Component a, Component b, string message, HashSet<(Component, Component)> now, List<(Component, Component, string)> enter)
		{
			now.Add((a, b));
			if (!touching.Contains((a, b)) && !touching.Contains((b, a))) enter.Add((a, b, message));
		}

		static void Send(Component to, Component other, string message)
		{
			if (!Object.Alive(to) || !Object.Alive(other)) return;
			object arg = message == "OnCollisionEnter2D" ? new Collision2D { collider = (Collider2D)other } : (object)other;
			to.go.Deliver(message, arg);
		}

		/// <summary>The body a 2D collider moves with: one on its object or the nearest parent.</summary>
		static Rigidbody2D Body(Collider2D c)
		{
			for (Transform t = c.transform; t != null; t = t.parentTr)
				if (t.go.Find(typeof(Rigidbody2D)) is Rigidbody2D b) return b;
			return null;
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
		}

		internal static void Reset() { touching.Clear(); parts.Clear(); }
	}
}
