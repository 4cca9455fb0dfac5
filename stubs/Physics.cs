// Stands in for the Unity engine (it is not Unity's code): 2D colliders, bodies and queries, as
// unrotated boxes and circles centred on their objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum ForceMode2D { Force, Impulse }

	public abstract class Collider2D : Behaviour {
		public bool isTrigger;
		internal Vector2 Centre => transform.position;
		internal abstract Vector2 Extents { get; }
		internal Vector2 Min => Centre - Extents;
		internal Vector2 Max => Centre + Extents;
		internal abstract bool Contains(Vector2 point);
		internal abstract Vector2 Closest(Vector2 point);
		// Where along start..end the segment first enters, from 0 to 1; 2 for a miss.
		internal abstract float Cast(Vector2 start, Vector2 end);
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);
		/// <summary>
		/// Size ignores the transform's scale and any offset, whereas Unity scales a collider with
		/// its object.
		/// </summary>
		internal override Vector2 Extents => size * 0.5f;
		internal override bool Contains(Vector2 p) => p.x > Min.x && p.x < Max.x && p.y > Min.y && p.y < Max.y;
		internal override Vector2 Closest(Vector2 p) => new Vector2(Mathf.Clamp(p.x, Min.x, Max.x), Mathf.Clamp(p.y, Min.y, Max.y));
		internal override float Cast(Vector2 a, Vector2 b) {
			float t0 = 0, t1 = 1;
			for (int i = 0; i < 2; i++) {
				float d = b[i] - a[i], lo = (Min[i] - a[i]) / d, hi = (Max[i] - a[i]) / d;
				if (d == 0) { if (a[i] <= Min[i] || a[i] >= Max[i]) return 2; }
				else { t0 = Math.Max(t0, Math.Min(lo, hi)); t1 = Math.Min(t1, Math.Max(lo, hi)); }
			}
			return t0 <= t1 ? t0 : 2;
		}
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;
		internal override Vector2 Extents => new Vector2(radius, radius);
		internal override bool Contains(Vector2 p) => Vector2.Distance(p, Centre) < radius;
		internal override Vector2 Closest(Vector2 p) {
			Vector2 d = p - Centre; float m = d.magnitude;
			return m <= radius ? p : Centre + d * (radius / m);
		}
		internal override float Cast(Vector2 a, Vector2 b) {
			Vector2 d = b - a, f = a - Centre;
			float A = d.x * d.x + d.y * d.y, B = 2 * (f.x * d.x + f.y * d.y), C = f.x * f.x + f.y * f.y - radius * radius, D = B * B - 4 * A * C;
			if (C < 0) return 0;
			float t = D < 0 ? 2 : (-B - Mathf.Sqrt(D)) / (2 * A);
			return t >= 0 && t <= 1 ? t : 2;
		}
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float gravityScale = 1, drag;
		public bool isKinematic;
		internal Vector2 force;
		// Mass is 1: a force acts over the next step, an impulse at once.
		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) {
			if (mode == ForceMode2D.Impulse) velocity += force; else this.force += force;
		}
	}

	public struct RaycastHit2D {
		public Collider2D collider;
		/// <summary>
		/// Only the collider is filled in; Unity's hit also carries the point, normal, distance and
		/// fraction.
		/// </summary>
		public static implicit operator bool(RaycastHit2D hit) => hit.collider;
	}

	public static class LayerMask {
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 }, { "Ignore Raycast", 2 } };
		// A project's own layer gets the next free index from 8.
		public static int NameToLayer(string layerName) {
			// An unknown name gets a new index here, whereas Unity returns -1.
			if (!layers.TryGetValue(layerName, out int layer)) layers[layerName] = layer = layers.Count + 6;
			return layer;
		}
	}

	// Triggers count, as in Unity 4.
	public static class Physics2D {
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) {
			var hit = new RaycastHit2D(); float first = 2;
			foreach (var c in Engine.Colliders(layerMask)) {
				float t = c.Cast(start, end);
				if (t < first) { first = t; hit.collider = c; }
			}
			return hit;
		}
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => Linecast(origin, origin + direction.normalized * distance, ~4);
		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask) => Engine.Colliders(layerMask).Where(c => c.Contains(point)).ToArray();

		// The host's step: gravity, forces and drag, then a move along x and y, pushed out of solids.
		internal static void Step(float dt) {
			var solids = Engine.Colliders(~0).Where(c => !c.isTrigger).ToArray();
			foreach (var g in Engine.Live()) {
				var body = g.GetComponent<Rigidbody2D>();
				if (!body || body.isKinematic) continue;
				body.velocity += (new Vector2(0, -9.81f * body.gravityScale) + body.force) * dt;
				body.force = new Vector2();
				body.velocity *= 1 / (1 + dt * body.drag);
				var own = solids.FirstOrDefault(c => c.gameObject == g);
				for (int i = 0; i < 2; i++) {
					Vector3 p = g.transform.position, v = body.velocity; float d = v[i] * dt;
					p[i] += d; g.transform.position = p;
					if (!own || d == 0) continue;
					foreach (var o in solids) if (o.gameObject != g && Solid(own, o)) {
						p[i] -= d > 0 ? own.Max[i] - o.Min[i] : own.Min[i] - o.Max[i];
						g.transform.position = p; v[i] = 0; body.velocity = v;
					}
				}
			}
		}
		static bool Solid(Collider2D a, Collider2D b) {
			const float e = 1e-4f;
			return a.Min.x < b.Max.x - e && b.Min.x < a.Max.x - e && a.Min.y < b.Max.y - e && b.Min.y < a.Max.y - e;
		}
		internal static bool Overlap(Collider2D a, Collider2D b) => b is CircleCollider2D ? b.Contains(a.Closest(b.Centre)) : a.Contains(b.Closest(a.Centre));
	}
}
