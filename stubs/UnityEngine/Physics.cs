// Stand-in for the engine's physics: axis-aligned box colliders, Raycast, trigger enter/exit, and rigidbodies moved by their velocity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>An axis-aligned box around the transform's position.</summary>
	public class Collider : Component
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public bool isTrigger;

		/// <summary>
		/// The box keeps its size whatever the transform's rotation and scale, and only the center
		/// offset turns with the object; a Unity BoxCollider rotates and scales with its transform.
		/// </summary>
		internal Vector3 Min { get { return transform.position + transform.rotation * center - size / 2; } }
		internal Vector3 Max { get { return transform.position + transform.rotation * center + size / 2; } }
		internal bool Contains(Vector3 p) { Vector3 a = Min, b = Max; return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z; }
		internal bool Overlaps(Collider o)
		{
			Vector3 a = Min, b = Max, c = o.Min, d = o.Max;
			return a.x <= d.x && c.x <= b.x && a.y <= d.y && c.y <= b.y && a.z <= d.z && c.z <= b.z;
		}
		internal Transform root { get { Transform t = transform; while (t.parent != null) t = t.parent; return t; } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Vector3 point;
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Reset() { touching.Clear(); }

		static IEnumerable<Collider> Colliders()
		{
			return Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, float.PositiveInfinity); }
		/// <summary>The nearest solid box along the ray; a box holding the origin is not hit.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			float best = maxDistance;
			foreach (Collider c in Colliders())
			{
				// Triggers are always skipped; Unity's Raycast hits triggers by default.
				if (c.isTrigger || c.Contains(origin)) continue;
				float near = 0, far = float.PositiveInfinity;
				Vector3 min = c.Min, max = c.Max;
				float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					if (Math.Abs(d[i]) < 1e-8f) { miss = o[i] < lo[i] || o[i] > hi[i]; continue; }
					float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
					miss = near > far;
				}
				if (miss || near > best) continue;
				best = near;
				hitInfo = new RaycastHit { collider = c, distance = near, point = origin + dir * near };
			}
			return hitInfo.collider != null;
		}

		/// <summary>One fixed step: rigidbodies move by their velocity, then trigger pairs are compared with the last step.</summary>
		internal static void Step(float dt)
		{
			foreach (Rigidbody rb in Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Rigidbody>().ToList())
			{
				rb.transform.position += rb.velocity * dt;
				if (rb.angularVelocity.magnitude > 0)
					rb.transform.rotation = Quaternion.Euler(rb.angularVelocity * (dt * 180f / (float)Math.PI)) * rb.transform.rotation;
			}
			List<Collider> all = Colliders().ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					// Pairs where neither is a trigger are ignored, so solid boxes never stop or
					// push a rigidbody nor get collision messages, unlike Unity's physics.
					if (!a.isTrigger && !b.isTrigger) continue;
					Transform ra = a.root, rb = b.root;
					if (ra == rb || (ra.GetComponent<Rigidbody>() == null && rb.GetComponent<Rigidbody>() == null)) continue;
					if (a.Overlaps(b)) now.Add((a, b));
				}
			foreach (var p in now.Where(p => !touching.Contains(p)).ToList()) { Send(p.Item1, p.Item2, "OnTriggerEnter"); Send(p.Item2, p.Item1, "OnTriggerEnter"); }
			foreach (var p in touching.Where(p => !now.Contains(p) && p.Item1 && p.Item2 && p.Item1.gameObject.activeInHierarchy && p.Item2.gameObject.activeInHierarchy).ToList())
			{ Send(p.Item1, p.Item2, "OnTriggerExit"); Send(p.Item2, p.Item1, "OnTriggerExit"); }
			touching = now;
		}

		/// <summary>The message goes to the collider's object and to the object of the rigidbody it belongs to.</summary>
		static void Send(Collider self, Collider other, string message)
		{
			Engine.SendMessage(self.gameObject, message, other);
			Transform root = self.root;
			if (root.gameObject != self.gameObject && root.GetComponent<Rigidbody>() != null)
				Engine.SendMessage(root.gameObject, message, other);
		}
	}
}
