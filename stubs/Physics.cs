// Stand-in for the Unity engine's 2D physics (not the engine): box and circle colliders, overlap and
// ray queries, a plain Rigidbody2D step (gravity, drag, axis-by-axis moves that stop at solid
// colliders), trigger callbacks, and a 3D Rigidbody that only moves by its velocity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;

		// The world shape, moved by shift: sizes follow the lossy scale's absolute value.
		internal Shape At(Vector2 shift)
		{
			Vector3 s = transform.lossyScale, p = transform.position;
			var sh = new Shape { x = p.x + shift.x, y = p.y + shift.y };
			if (this is CircleCollider2D c)
			{
				sh.circle = true;
				sh.hx = c.radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
			}
			else
			{
				var size = ((BoxCollider2D)this).size;
				sh.hx = size.x * Math.Abs(s.x) / 2;
				sh.hy = size.y * Math.Abs(s.y) / 2;
			}
			return sh;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	// A box (half sizes hx, hy) or a circle (radius hx) centred on x, y.
	internal struct Shape
	{
		public bool circle;
		public float x, y, hx, hy;

		// Overlapping by more than depth.
		public bool Overlaps(Shape o, float depth = 0)
		{
			if (!circle && !o.circle)
				return Math.Abs(x - o.x) < hx + o.hx - depth && Math.Abs(y - o.y) < hy + o.hy - depth;
			if (circle && o.circle)
				return Sq(x - o.x) + Sq(y - o.y) < Sq(hx + o.hx - depth);
			Shape c = circle ? this : o, b = circle ? o : this;
			float qx = Math.Clamp(c.x, b.x - b.hx, b.x + b.hx), qy = Math.Clamp(c.y, b.y - b.hy, b.y + b.hy);
			return Sq(c.x - qx) + Sq(c.y - qy) < Sq(c.hx - depth);
		}

		// Distance along a unit direction to where the ray enters (0 when it starts inside), or -1.
		public float Ray(Vector2 o, Vector2 d)
		{
			if (circle)
			{
				float mx = o.x - x, my = o.y - y, b = mx * d.x + my * d.y, c = mx * mx + my * my - hx * hx;
				if (c <= 0)
					return 0;
				float disc = b * b - c;
				if (disc < 0)
					return -1;
				float t = -b - (float)Math.Sqrt(disc);
				return t < 0 ? -1 : t;
			}
			float tmin = 0, tmax = float.MaxValue;
			if (!Slab(o.x, d.x, x - hx, x + hx, ref tmin, ref tmax) || !Slab(o.y, d.y, y - hy, y + hy, ref tmin, ref tmax))
				return -1;
			return tmin;
		}

		static bool Slab(float o, float d, float min, float max, ref float tmin, ref float tmax)
		{
			if (Math.Abs(d) < 1e-9f)
				return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			tmin = Math.Max(tmin, Math.Min(t1, t2));
			tmax = Math.Min(tmax, Math.Max(t1, t2));
			return tmin <= tmax;
		}

		static float Sq(float f) => f * f;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		internal float distance;
	}

	public struct RaycastHit { }

	[Flags]
	public enum RigidbodyConstraints2D { FreezePositionY = 2 }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1;
		public bool isKinematic;
		public float drag;
		public RigidbodyConstraints2D constraints;
		[NonSerialized] internal Vector2? moveTo;

		public Vector2 position
		{
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}

		// Mass 1: the force acts for one fixed step.
		public void AddForce(Vector2 force) => velocity += force * Time.fixedDeltaTime;
		public void MovePosition(Vector2 position) => moveTo = position;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public static class Physics2D
	{
		internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		// The layer collision matrix: pairs of layers that don't meet (the host sets them).
		internal static readonly HashSet<(int, int)> apart = new HashSet<(int, int)>();

		static bool Meet(Collider2D a, Collider2D b) => !apart.Contains((a.gameObject.layer, b.gameObject.layer));

		// Enabled colliders on active scene objects.
		static List<Collider2D> Colliders()
		{
			var l = new List<Collider2D>();
			foreach (var go in Host.objects)
				if (Host.InScene(go))
					foreach (var c in go.components)
						if (c is Collider2D col && col.enabled)
							l.Add(col);
			return l;
		}

		static IEnumerable<Collider2D> InMask(int mask) => Colliders().Where(c => (mask & (1 << c.gameObject.layer)) != 0);

		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) => OverlapCircleAll(point, radius, layerMask).FirstOrDefault();

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
		{
			var circle = new Shape { circle = true, x = point.x, y = point.y, hx = radius };
			return InMask(layerMask).Where(c => c.At(default(Vector2)).Overlaps(circle)).ToArray();
		}

		// The nearest collider the ray enters within distance (collider null when none).
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			float len = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
			var d = len > 0 ? direction / len : direction;
			var hit = new RaycastHit2D();
			foreach (var c in InMask(layerMask))
			{
				float t = c.At(default(Vector2)).Ray(origin, d);
				if (t >= 0 && t <= distance && (hit.collider == null || t < hit.distance))
					hit = new RaycastHit2D { collider = c, point = origin + d * t, distance = t };
			}
			return hit;
		}

		// A collider moves with a Rigidbody2D on its object or above it.
		static bool Body(Collider2D c)
		{
			for (var t = c.transform; t != null; t = t.parent)
				if (t.GetComponent<Rigidbody2D>() != null)
					return true;
			return false;
		}

		// True when a is b or lies below it, or the other way round: one object tree.
		static bool Related(GameObject a, GameObject b) => Under(a, b) || Under(b, a);
		static bool Under(GameObject a, GameObject b)
		{
			for (var t = a.transform; t != null; t = t.parent)
				if (t == b.transform)
					return true;
			return false;
		}

		// One fixed step: bodies move, then triggers report.
		internal static void Step(float dt)
		{
			var cols = Colliders();
			foreach (var go in Host.objects.ToArray())
				if (Host.InScene(go))
					foreach (var c in go.components.ToArray())
						if (c is Rigidbody2D rb)
							Move(rb, cols, dt);
						else if (c is Rigidbody r)
							r.transform.position += r.velocity * dt;
			var now = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider2D a = cols[i], b = cols[j];
					if ((a.isTrigger || b.isTrigger) && (Body(a) || Body(b)) && Meet(a, b) && !Related(a.gameObject, b.gameObject) && a.At(default(Vector2)).Overlaps(b.At(default(Vector2))))
						now.Add((a, b));
				}
			foreach (var (a, b) in now)
			{
				if (!touching.Contains((a, b)))
				{
					Tell(a, "OnTriggerEnter2D", b);
					Tell(b, "OnTriggerEnter2D", a);
				}
				Tell(a, "OnTriggerStay2D", b);
				Tell(b, "OnTriggerStay2D", a);
			}
			touching = new HashSet<(Collider2D, Collider2D)>(now);
		}

		static void Tell(Collider2D to, string message, Collider2D other)
		{
			if (to && to.gameObject.activeInHierarchy)
				Host.Deliver(to.gameObject, message, new object[] { other });
		}

		static void Move(Rigidbody2D rb, List<Collider2D> cols, float dt)
		{
			if (rb.moveTo is Vector2 target)
			{
				rb.moveTo = null;
				rb.position = target;
				return;
			}
			var v = rb.velocity;
			if (!rb.isKinematic)
			{
				v.y -= 9.81f * rb.gravityScale * dt;
				v *= 1 / (1 + rb.drag * dt);
			}
			if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0)
				v.y = 0;
			var own = cols.Where(c => !c.isTrigger && Under(c.gameObject, rb.gameObject)).ToList();
			var solid = rb.isKinematic ? new List<Collider2D>() : cols.Where(c => !c.isTrigger && !Related(c.gameObject, rb.gameObject)).ToList();
			if (!Slide(rb, own, solid, new Vector2(v.x * dt, 0)))
				v.x = 0;
			if (!Slide(rb, own, solid, new Vector2(0, v.y * dt)))
				v.y = 0;
			rb.velocity = v;
		}

		// Moves the body by delta, or as far as it gets before a solid collider it was not already
		// inside (deeper than rounding); false when stopped.
		static bool Slide(Rigidbody2D rb, List<Collider2D> own, List<Collider2D> solid, Vector2 delta)
		{
			if (delta.x == 0 && delta.y == 0)
				return true;
			var block = solid.Where(s => own.Any(o => Meet(o, s) && o.At(delta).Overlaps(s.At(default(Vector2))) && !o.At(default(Vector2)).Overlaps(s.At(default(Vector2)), 1e-3f))).ToList();
			float f = 1;
			if (block.Count > 0)
			{
				float lo = 0, hi = 1;
				for (int i = 0; i < 14; i++)
				{
					float mid = (lo + hi) / 2;
					if (own.Any(o => block.Any(s => Meet(o, s) && o.At(delta * mid).Overlaps(s.At(default(Vector2))))))
						hi = mid;
					else
						lo = mid;
				}
				f = lo;
			}
			rb.position += delta * f;
			return block.Count == 0;
		}
	}
}
