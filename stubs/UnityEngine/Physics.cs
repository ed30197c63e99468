// Stand-in for Unity's engine (UnityEngine): plain 2D physics. Bodies are integrated each step; colliders are
// overlap-tested (boxes and circles) and enter/exit messages are sent as Unity sends them. No contact response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		public float mass = 1, drag, angularDrag = 0.05f;
		public Vector2 velocity;
		/// <summary>Degrees a second, positive counter-clockwise.</summary>
		public float angularVelocity;
		[NonSerialized] Vector2 force;

		public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
		{
			if (mode == ForceMode2D.Impulse) velocity += f / mass;
			else force += f;
		}

		/// <summary>
		/// Adds no gravity. In Unity, each Rigidbody2D is pulled by Physics2D.gravity times its
		/// gravityScale, which is one by default; here a body moves only by its velocity, forces
		/// and drag.
		/// </summary>
		internal void Integrate(float dt)
		{
			velocity = (velocity + force / mass * dt) * (1 / (1 + dt * drag));
			force = Vector2.zero;
			angularVelocity *= 1 / (1 + dt * angularDrag);
			transform.position += (Vector3)(velocity * dt);
			transform.rotation = Quaternion.AngleAxis(angularVelocity * dt, Vector3.forward) * transform.rotation;
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Rigidbody2D attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody2D>(); if (r) return r; } return null; }
		}
		internal virtual Vector2 HalfSize => Vector2.zero;
		internal virtual float Radius => 0;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Vector2 HalfSize => new Vector2(size.x * Math.Abs(transform.lossyScale.x), size.y * Math.Abs(transform.lossyScale.y)) / 2;
	}

	/// <summary>Taken as a box of the given size (a car's outline by default).</summary>
	public class PolygonCollider2D : BoxCollider2D
	{
		public PolygonCollider2D() { size = new Vector2(1, 2); }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override float Radius => radius * Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));
	}

	/// <summary>
	/// Carries only the other collider; Unity's Collision2D also reports contact points, relative
	/// velocity and the other rigidbody.
	/// </summary>
	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
	}

	public static class Physics2D
	{
		static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
		static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

		public static void IgnoreLayerCollision(int a, int b, bool ignore = true)
		{
			if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
			else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
		}

		// A collider as placed this step: a box (half size h along right r and up u) or a circle (radius).
		class Shape { public Collider2D c; public Rigidbody2D rb; public Vector2 ctr, h, r, u; public float radius, reach; }

		internal static void Step(float dt)
		{
			var live = Engine.ActiveComponents();
			foreach (var r in live.OfType<Rigidbody2D>()) r.Integrate(dt);
			var shapes = live.OfType<Collider2D>().Where(c => c.enabled).Select(Place).ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < shapes.Count; i++)
				for (int j = i + 1; j < shapes.Count; j++)
				{
					Shape a = shapes[i], b = shapes[j];
					if ((a.rb == null && b.rb == null) || a.rb == b.rb || (a.ctr - b.ctr).magnitude > a.reach + b.reach
						|| ignored.Contains((a.c.gameObject.layer, b.c.gameObject.layer))) continue;
					if (Overlap(a, b)) now.Add((a.c, b.c));
				}
			foreach (var p in now.Where(p => !contacts.Contains(p)).ToList()) Send(p, "Enter");
			foreach (var p in contacts.Where(p => !now.Contains(p)).ToList())
				if (p.Item1 && p.Item2) Send(p, "Exit");
			contacts = now;
		}

		static Shape Place(Collider2D c)
		{
			Transform t = c.transform;
			var s = new Shape { c = c, rb = c.attachedRigidbody, ctr = t.position, r = t.right, u = t.up, h = c.HalfSize, radius = c.Radius };
			s.reach = s.radius > 0 ? s.radius : s.h.magnitude;
			return s;
		}

		static void Send((Collider2D a, Collider2D b) p, string phase)
		{
			bool trigger = p.a.isTrigger || p.b.isTrigger;
			string msg = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
			foreach (var (self, other) in new[] { (p.a, p.b), (p.b, p.a) })
			{
				if (!self || !other || !self.gameObject.activeInHierarchy) continue;
				object arg = trigger ? other : new Collision2D { collider = other };
				foreach (var m in self.gameObject.GetComponents<MonoBehaviour>()) Engine.Call(m, msg, arg);
			}
		}

		static bool Overlap(Shape a, Shape b)
		{
			if (a.radius > 0 && b.radius > 0) return true;
			if (a.radius > 0) return CircleBox(a, b);
			if (b.radius > 0) return CircleBox(b, a);
			foreach (var axis in new[] { a.r, a.u, b.r, b.u })
			{
				var (amin, amax) = Project(a, axis); var (bmin, bmax) = Project(b, axis);
				if (amax < bmin || bmax < amin) return false;
			}
			return true;
		}

		static (float, float) Project(Shape s, Vector2 axis)
		{
			float m = Dot(s.ctr, axis), e = Math.Abs(Dot(s.r, axis)) * s.h.x + Math.Abs(Dot(s.u, axis)) * s.h.y;
			return (m - e, m + e);
		}

		static bool CircleBox(Shape circle, Shape box)
		{
			Vector2 d = circle.ctr - box.ctr;
			float x = Mathf.Clamp(Dot(d, box.r), -box.h.x, box.h.x), y = Mathf.Clamp(Dot(d, box.u), -box.h.y, box.h.y);
			return (d - box.r * x - box.u * y).magnitude < circle.radius;
		}

		static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;
	}
}
