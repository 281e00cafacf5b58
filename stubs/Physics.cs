// Stand-in for the Unity 4.x engine (UnityEngine): 2D colliders and the point and circle queries of Physics2D.
// Colliders are placed by their transform's world position and scale. Written from the calls in src/; not Unity's own code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		static int s_nextId;
		internal int m_id = ++s_nextId;
		public bool isTrigger;
		public Vector2 center;

		internal override void OnCloned() { m_id = ++s_nextId; }

		internal Vector3 WorldCenter
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return transform.position + new Vector3(center.x * s.x, center.y * s.y, 0);
			}
		}

		internal abstract bool Contains(Vector2 point, float radius);

		internal bool Overlaps(Collider2D other)
		{
			CircleCollider2D circle = other as CircleCollider2D;
			if(circle != null) return Contains(circle.WorldCenter, circle.WorldRadius);
			circle = this as CircleCollider2D;
			if(circle != null) return other.Contains(WorldCenter, circle.WorldRadius);
			Vector3 a = WorldCenter, b = other.WorldCenter;
			Vector2 ha = ((BoxCollider2D)this).HalfSize, hb = ((BoxCollider2D)other).HalfSize;
			return Math.Abs(a.x - b.x) <= ha.x + hb.x && Math.Abs(a.y - b.y) <= ha.y + hb.y;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		/// <summary>Half the world size of the box.</summary>
		internal Vector2 HalfSize
		{
			get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); }
		}

		internal override bool Contains(Vector2 point, float radius)
		{
			Vector3 c = WorldCenter;
			Vector2 h = HalfSize;
			if(h.x == 0 || h.y == 0) return false;
			float dx = Math.Max(Math.Abs(point.x - c.x) - h.x, 0), dy = Math.Max(Math.Abs(point.y - c.y) - h.y, 0);
			return dx * dx + dy * dy <= radius * radius;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal float WorldRadius
		{
			get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
		}

		internal override bool Contains(Vector2 point, float r)
		{
			Vector3 c = WorldCenter;
			float reach = WorldRadius + r, dx = point.x - c.x, dy = point.y - c.y;
			return WorldRadius > 0 && dx * dx + dy * dy <= reach * reach;
		}
	}

	public static class Physics2D
	{
		internal static List<Collider2D> ActiveColliders()
		{
			List<Collider2D> found = new List<Collider2D>();
			foreach(GameObject go in Engine.Objects)
			{
				if(!go.activeInHierarchy) continue;
				foreach(Component c in go.m_components)
				{
					Collider2D col = c as Collider2D;
					if(col != null && !col.m_destroyed) found.Add(col);
				}
			}
			return found;
		}

		static List<Collider2D> _Overlapping(Vector2 point, float radius)
		{
			return ActiveColliders().FindAll(c => c.Contains(point, radius)).OrderBy(c => c.transform.position.z).ToList();
		}

		/// <summary>Every collider under the point, lowest z first.</summary>
		public static Collider2D[] OverlapPointAll(Vector2 point) { return _Overlapping(point, 0).ToArray(); }

		/// <summary>The collider with the lowest z that the circle touches, or null.</summary>
		public static Collider2D OverlapCircle(Vector2 point, float radius)
		{
			List<Collider2D> found = _Overlapping(point, radius);
			return found.Count > 0 ? found[0] : null;
		}
	}
}
