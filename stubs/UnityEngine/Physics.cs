// Stand-in for the Unity engine (UnityEngine): colliders, Rigidbody, trigger overlaps and raycasts against collider bounds, for running the game's scripts without Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Ray
	{
		private Vector3 m_Origin;
		private Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
		public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }

		public Vector3 GetPoint(float distance)
		{
			return m_Origin + m_Direction * distance;
		}
	}

	public struct RaycastHit
	{
		internal Collider m_Collider;
		internal Vector3 m_Point;
		internal float m_Distance;

		public Collider collider { get { return m_Collider; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
		public Vector3 point { get { return m_Point; } }
		public float distance { get { return m_Distance; } }
	}

	/// <summary>Kept values only; a collider's trigger messages also go to its Rigidbody's object.</summary>
	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
	}

	/// <summary>
	/// A collider's world bounds: the box around its shape placed by the transform (position, rotation, lossyScale).
	/// </summary>
	public abstract class Collider : Component
	{
		public bool m_Enabled = true;
		public bool m_IsTrigger;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		public Bounds bounds
		{
			get
			{
				Vector3 min, max;
				WorldBox(out min, out max);
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}

		internal abstract void WorldBox(out Vector3 min, out Vector3 max);

		/// <summary>The world box around a local box center ± half, through the transform.</summary>
		internal void BoxAround(Vector3 center, Vector3 half, out Vector3 min, out Vector3 max)
		{
			Matrix4x4 m = transform.localToWorldMatrix;
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = -min;
			for (int i = 0; i < 8; i++)
			{
				Vector3 p = m.MultiplyPoint3x4(new Vector3(center.x + ((i & 1) == 0 ? -half.x : half.x), center.y + ((i & 2) == 0 ? -half.y : half.y), center.z + ((i & 4) == 0 ? -half.z : half.z)));
				min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
				max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override void WorldBox(out Vector3 min, out Vector3 max)
		{
			BoxAround(center, size * 0.5f, out min, out max);
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override void WorldBox(out Vector3 min, out Vector3 max)
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			Vector3 c = transform.TransformPoint(center);
			min = c - new Vector3(r, r, r);
			max = c + new Vector3(r, r, r);
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		internal override void WorldBox(out Vector3 min, out Vector3 max)
		{
			float h = Math.Max(height * 0.5f, radius);
			Vector3 half = direction == 0 ? new Vector3(h, radius, radius) : direction == 1 ? new Vector3(radius, h, radius) : new Vector3(radius, radius, h);
			BoxAround(center, half, out min, out max);
		}
	}

	/// <summary>
	/// Simulate: each frame, every pair of enabled colliders on active objects whose world boxes overlap, one of them
	/// a trigger, gets OnTriggerEnter once, then OnTriggerStay each later frame while the overlap lasts (sent to the
	/// MonoBehaviours of both objects and of their Rigidbodies' objects). Raycast tests the same boxes.
	/// </summary>
	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		private static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

		internal static void Simulate()
		{
			List<Collider> live = new List<Collider>();
			List<Vector3> mins = new List<Vector3>(), maxs = new List<Vector3>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = (Collider)o;
				if (c.m_Enabled)
				{
					Vector3 min, max;
					c.WorldBox(out min, out max);
					live.Add(c);
					mins.Add(min);
					maxs.Add(max);
				}
			}
			HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider, bool)> messages = new List<(Collider, Collider, bool)>();
			for (int i = 0; i < live.Count; i++)
			{
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider a = live[i], b = live[j];
					// Any overlapping pair with a trigger counts here, with or without a
					// Rigidbody, and overlap only means their world boxes meet. Unity sends
					// trigger messages only when one of the two has a Rigidbody, and it tests the
					// true shapes.
					if (!(a.m_IsTrigger || b.m_IsTrigger) || a.gameObject == b.gameObject || !Overlap(mins[i], maxs[i], mins[j], maxs[j]))
					{
						continue;
					}
					Rigidbody ra = a.attachedRigidbody;
					if (ra != null && ra == b.attachedRigidbody)
					{
						continue;
					}
					touching.Add((a, b));
					messages.Add((a, b, !s_Touching.Contains((a, b)) && !s_Touching.Contains((b, a))));
				}
			}
			// A pair that stops overlapping just drops out of the set, so no OnTriggerExit is ever
			// sent, unlike Unity.
			s_Touching = touching;
			foreach ((Collider a, Collider b, bool enter) in messages)
			{
				string message = enter ? "OnTriggerEnter" : "OnTriggerStay";
				Send(a, b, message);
				Send(b, a, message);
			}
		}

		private static void Send(Collider self, Collider other, string message)
		{
			if (!self || !other)
			{
				return;
			}
			GameObject go = self.gameObject;
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
			{
				Engine.Call(mb, message, other);
			}
			Rigidbody rb = self.attachedRigidbody;
			if (rb != null && rb.gameObject != go)
			{
				foreach (MonoBehaviour mb in rb.gameObject.GetComponents<MonoBehaviour>())
				{
					Engine.Call(mb, message, other);
				}
			}
		}

		private static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax)
		{
			return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		}

		/// <summary>The nearest enabled collider on an active object of the mask whose box the ray enters from outside within maxDistance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = maxDistance;
			Vector3 o = ray.origin, d = ray.direction;
			foreach (Object obj in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = (Collider)obj;
				if (!c.m_Enabled || (layerMask & (1 << c.gameObject.layer)) == 0)
				{
					continue;
				}
				Vector3 min, max;
				// The ray is tested against the world box, so a sphere, a capsule or a rotated box
				// is hit at the faces of its box, where Unity hits the true shape.
				c.WorldBox(out min, out max);
				float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
				if (!Slab(o.x, d.x, min.x, max.x, ref tmin, ref tmax) || !Slab(o.y, d.y, min.y, max.y, ref tmin, ref tmax) || !Slab(o.z, d.z, min.z, max.z, ref tmin, ref tmax))
				{
					continue;
				}
				if (tmin >= 0f && tmin <= tmax && tmin <= best)
				{
					best = tmin;
					hitInfo.m_Collider = c;
					hitInfo.m_Distance = tmin;
					hitInfo.m_Point = ray.GetPoint(tmin);
				}
			}
			return hitInfo.m_Collider != null;
		}

		private static bool Slab(float o, float d, float min, float max, ref float tmin, ref float tmax)
		{
			if (Math.Abs(d) < 1E-12f)
			{
				return o >= min && o <= max;
			}
			float t1 = (min - o) / d, t2 = (max - o) / d;
			tmin = Math.Max(tmin, Math.Min(t1, t2));
			tmax = Math.Min(tmax, Math.Max(t1, t2));
			return tmin <= tmax;
		}
	}
}
