// Stand-in for Unity's 3D physics queries (Physics, Ray, RaycastHit, Collider, BoxCollider): ray casts against the 3D colliders in the scene.
using System.Linq;

namespace UnityEngine
{
	public struct Ray
	{
		Vector3 m_Origin;

		Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		public Vector3 origin
		{
			get { return m_Origin; }
			set { m_Origin = value; }
		}

		public Vector3 direction
		{
			get { return m_Direction; }
			set { m_Direction = value.normalized; }
		}
	}

	public struct RaycastHit
	{
		internal Collider m_Collider;

		internal float m_Distance;

		public Collider collider => m_Collider;
	}

	/// <summary>A 3D collider; a plain Collider has no volume and no ray hits it.</summary>
	public class Collider : Component
	{
		[SerializeField]
		bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		/// <summary>The distance along the ray at which it enters this collider, or false.</summary>
		internal virtual bool Raycast(Ray ray, float maxDistance, out float distance)
		{
			distance = 0f;
			return false;
		}
	}

	/// <summary>A box of size around center, in the object's local space (so it turns and scales with it).</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center;

		public Vector3 size = Vector3.one;

		internal override bool Raycast(Ray ray, float maxDistance, out float distance)
		{
			distance = 0f;
			Vector3 origin = transform.InverseTransformPoint(ray.origin);
			Vector3 direction = transform.InverseTransformPoint(ray.origin + ray.direction) - origin;
			float enter = float.NegativeInfinity;
			float exit = float.PositiveInfinity;
			for (int axis = 0; axis < 3; axis++)
			{
				float min = center[axis] - size[axis] * 0.5f;
				float max = center[axis] + size[axis] * 0.5f;
				if (Mathf.Abs(direction[axis]) < 1E-08f)
				{
					if (origin[axis] < min || origin[axis] > max)
					{
						return false;
					}
					continue;
				}
				float t1 = (min - origin[axis]) / direction[axis];
				float t2 = (max - origin[axis]) / direction[axis];
				enter = Mathf.Max(enter, Mathf.Min(t1, t2));
				exit = Mathf.Min(exit, Mathf.Max(t1, t2));
			}
			if (enter > exit || exit < 0f)
			{
				return false;
			}
			// The local direction is the image of the world's unit direction, so t counts world units.
			distance = Mathf.Max(enter, 0f);
			return distance <= maxDistance;
		}
	}

	public static class Physics
	{
		/// <summary>The nearest hit of the ray on an enabled collider of an active object.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = default(RaycastHit);
			bool found = false;
			foreach (Collider collider in Player.AllGameObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<Collider>()))
			{
				if (collider.enabled && collider.Raycast(ray, Mathf.Infinity, out float distance) && (!found || distance < hitInfo.m_Distance))
				{
					hitInfo = new RaycastHit { m_Collider = collider, m_Distance = distance };
					found = true;
				}
			}
			return found;
		}
	}
}
