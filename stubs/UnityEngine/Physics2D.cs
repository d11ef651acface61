// Stand-in for Unity's 2D physics queries (Physics2D, RaycastHit2D, Collider2D, BoxCollider2D): real ray and point tests against the enabled 2D colliders of active objects.
using System.Linq;

namespace UnityEngine
{
	public struct RaycastHit2D
	{
		internal Collider2D m_Collider;

		internal float m_Distance;

		public Collider2D collider => m_Collider;

		public Transform transform => m_Collider != null ? m_Collider.transform : null;
	}

	/// <summary>A 2D collider; a plain Collider2D has no shape, so nothing hits it.</summary>
	public class Collider2D : Behaviour
	{
		/// <summary>The distance along the ray (a unit direction, or zero for a point test) at which it enters this collider, or false.</summary>
		internal virtual bool Raycast(Vector2 origin, Vector2 direction, float maxDistance, out float distance)
		{
			distance = 0f;
			return false;
		}
	}

	/// <summary>A rectangle of the given size around the offset, in the transform's space (its position, rotation and scale).</summary>
	public class BoxCollider2D : Collider2D
	{
		[SerializeField]
		Vector2 m_Size = Vector2.one;

		[SerializeField]
		Vector2 m_Offset;

		public Vector2 size
		{
			get { return m_Size; }
			set { m_Size = value; }
		}

		public Vector2 offset
		{
			get { return m_Offset; }
			set { m_Offset = value; }
		}

		internal override bool Raycast(Vector2 origin, Vector2 direction, float maxDistance, out float distance)
		{
			distance = 0f;
			Transform t = transform;
			float z = t.position.z;
			Vector3 start = new Vector3(origin.x, origin.y, z);
			Vector3 localStart = t.InverseTransformPoint(start);
			Vector3 localDirection = t.InverseTransformPoint(start + new Vector3(direction.x, direction.y, 0f)) - localStart;
			float enter = 0f;
			float exit = maxDistance;
			for (int axis = 0; axis < 2; axis++)
			{
				float half = Mathf.Abs(m_Size[axis]) * 0.5f;
				float min = m_Offset[axis] - half;
				float max = m_Offset[axis] + half;
				float p = localStart[axis];
				float d = localDirection[axis];
				if (Mathf.Abs(d) < 1E-09f)
				{
					if (p < min || p > max)
					{
						return false;
					}
					continue;
				}
				float t0 = (min - p) / d;
				float t1 = (max - p) / d;
				if (t0 > t1)
				{
					float swap = t0;
					t0 = t1;
					t1 = swap;
				}
				enter = Mathf.Max(enter, t0);
				exit = Mathf.Min(exit, t1);
				if (enter > exit)
				{
					return false;
				}
			}
			distance = enter;
			return true;
		}
	}

	/// <summary>
	/// Casts test every enabled Collider2D on an active object. Hits are ordered by distance along
	/// the ray; colliders hit at the same distance (as all are for a zero direction, a point test)
	/// go nearest the camera first: smallest world z.
	/// </summary>
	public static class Physics2D
	{
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			return Raycast(origin, direction, Mathf.Infinity);
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
		{
			Vector2 unit = direction.normalized;
			RaycastHit2D best = default(RaycastHit2D);
			float bestZ = 0f;
			foreach (Collider2D collider in Player.AllGameObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<Collider2D>()))
			{
				if (!collider.enabled || !collider.Raycast(origin, unit, distance, out float at))
				{
					continue;
				}
				float z = collider.transform.position.z;
				if (best.m_Collider == null || at < best.m_Distance || at == best.m_Distance && z < bestZ)
				{
					best = new RaycastHit2D { m_Collider = collider, m_Distance = at };
					bestZ = z;
				}
			}
			return best;
		}
	}
}
