// Stand-in for the Unity engine: plain 2D physics (velocity moves that solids stop, trigger events, box casts).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		internal Vector2 center { get { return transform.position; } }
		internal virtual Vector2 half { get { return Vector2.zero; } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override Vector2 half
		{
			get
			{
				Vector2 s = transform.lossyScale, r = transform.right;
				float x = Mathf.Abs(size.x * s.x) / 2, y = Mathf.Abs(size.y * s.y) / 2, c = Mathf.Abs(r.x), n = Mathf.Abs(r.y);
				return new Vector2(c * x + n * y, n * x + c * y);
			}
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal float r { get { var s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
		internal override Vector2 half { get { return new Vector2(r, r); } }
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public float distance;
	}

	public static class Physics2D
	{
		static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
		internal static List<Component> parts = new List<Component>();
		internal static void Reset() { contacts.Clear(); parts.Clear(); }

		internal static void Step(float dt)
		{
			parts.RemoveAll(c => c.destroyed);
			foreach (var c in parts.ToArray())
				if (c is Rigidbody2D rb && c.go.activeInHierarchy)
				{
					var from = rb.transform.position;
					var before = Blocked(rb);
					rb.transform.position += (Vector3)(rb.velocity * dt);
					if (Blocked(rb).Except(before).Any()) rb.transform.position = from;
				}
			var cols = Colliders();
			var bodies = cols.Select(c => (object)c.GetComponentInParent<Rigidbody2D>() ?? c.go).ToArray();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < cols.Length; i++)
				for (int j = i + 1; j < cols.Length; j++)
					if ((cols[i].isTrigger || cols[j].isTrigger) && bodies[i] != bodies[j] && Overlap(cols[i], cols[j]))
						now.Add((cols[i], cols[j]));
			foreach (var p in now) Send(p, contacts.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			foreach (var p in contacts)
				if (!now.Contains(p) && !p.Item1.destroyed && !p.Item2.destroyed) Send(p, "OnTriggerExit2D");
			contacts = now;
		}

		// The body's solid colliders paired with the other objects' solid colliders that they overlap.
		static List<(Collider2D, Collider2D)> Blocked(Rigidbody2D rb)
		{
			var solid = Colliders().Where(c => !c.isTrigger).ToArray();
			return (from a in solid where a.GetComponentInParent<Rigidbody2D>() == rb
					from b in solid where b.GetComponentInParent<Rigidbody2D>() != rb && Overlap(a, b) select (a, b)).ToList();
		}

		static void Send((Collider2D a, Collider2D b) p, string msg)
		{
			Send(p.a, p.b, msg);
			Send(p.b, p.a, msg);
		}

		static void Send(Collider2D to, Collider2D other, string msg)
		{
			if (!to.go.activeInHierarchy) return;
			var rb = to.GetComponentInParent<Rigidbody2D>();
			to.go.SendMessage(msg, other, SendMessageOptions.DontRequireReceiver);
			if (rb != null && rb.go != to.go)
				rb.go.SendMessage(msg, other, SendMessageOptions.DontRequireReceiver);
		}

		static Collider2D[] Colliders()
		{
			return parts.OfType<Collider2D>().Where(c => c.live).ToArray();
		}

		static bool Overlap(Collider2D a, Collider2D b)
		{
			Vector2 d = b.center - a.center;
			if (a is CircleCollider2D ca && b is CircleCollider2D cb) return d.magnitude < ca.r + cb.r;
			if (a is CircleCollider2D || b is CircleCollider2D)
			{
				var circ = (CircleCollider2D)(a is CircleCollider2D ? a : b);
				var box = a is CircleCollider2D ? b : a;
				Vector2 c = circ.center, bc = box.center, h = box.half;
				var q = new Vector2(Mathf.Clamp(c.x, bc.x - h.x, bc.x + h.x), Mathf.Clamp(c.y, bc.y - h.y, bc.y + h.y));
				return (q - c).magnitude < circ.r;
			}
			return Mathf.Abs(d.x) < a.half.x + b.half.x && Mathf.Abs(d.y) < a.half.y + b.half.y;
		}

		public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
		{
			return BoxCastAll(origin, size, angle, direction, distance, layerMask).FirstOrDefault();
		}

		/// <summary>
		/// The angle is ignored, so the cast box stays axis-aligned, unlike Unity, which rotates it
		/// by that angle.
		/// </summary>
		public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask = ~4)
		{
			var dir = direction.normalized;
			var hits = new List<RaycastHit2D>();
			foreach (var c in Colliders())
			{
				if ((layerMask & 1 << c.go.layer) == 0) continue;
				Vector2 cc = c.center, ch = c.half, h = ch + size / 2, lo = cc - h, hi = cc + h;
				float enter = 0, exit = distance;
				bool miss = false;
				for (int k = 0; k < 2 && !miss; k++)
				{
					float o = k == 0 ? origin.x : origin.y, v = k == 0 ? dir.x : dir.y, l = k == 0 ? lo.x : lo.y, u = k == 0 ? hi.x : hi.y;
					if (Mathf.Abs(v) < 1e-7f) { miss = o <= l || o >= u; continue; }
					float t1 = (l - o) / v, t2 = (u - o) / v;
					if (t1 > t2) { var s = t1; t1 = t2; t2 = s; }
					enter = Mathf.Max(enter, t1);
					exit = Mathf.Min(exit, t2);
				}
				if (miss || enter > exit) continue;
				var at = origin + dir * enter;
				var pt = new Vector2(Mathf.Clamp(at.x, cc.x - ch.x, cc.x + ch.x), Mathf.Clamp(at.y, cc.y - ch.y, cc.y + ch.y));
				hits.Add(new RaycastHit2D { collider = c, point = pt, distance = enter });
			}
			return hits.OrderBy(x => x.distance).ToArray();
		}
	}
}
