// Stand-in for Unity's Transform: the hierarchy and local/world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[NonSerialized]
		internal Transform m_Parent;

		[NonSerialized]
		internal readonly List<Transform> m_Children = new List<Transform>();

		[SerializeField]
		Vector3 m_LocalPosition;

		[SerializeField]
		Quaternion m_LocalRotation = Quaternion.identity;

		[SerializeField]
		Vector3 m_LocalScale = Vector3.one;

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while ((object)t.m_Parent != null)
				{
					t = t.m_Parent;
				}
				return t;
			}
		}

		public int childCount => m_Children.Count;

		public Transform GetChild(int index) => m_Children[index];

		public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if ((object)parent == m_Parent)
			{
				return;
			}
			bool wasActive = gameObject.activeInHierarchy;
			Vector3 position = this.position;
			Quaternion rotation = this.rotation;
			Vector3 scale = lossyScale;
			SetParentRaw(parent);
			if (worldPositionStays)
			{
				this.position = position;
				this.rotation = rotation;
				Vector3 parentScale = (object)parent != null ? parent.lossyScale : Vector3.one;
				m_LocalScale = new Vector3(Div(scale.x, parentScale.x), Div(scale.y, parentScale.y), Div(scale.z, parentScale.z));
			}
			if (wasActive != gameObject.activeInHierarchy)
			{
				gameObject.Propagate(!wasActive);
			}
		}

		internal void SetParentRaw(Transform parent)
		{
			m_Parent?.m_Children.Remove(this);
			m_Parent = parent;
			parent?.m_Children.Add(this);
		}

		public Transform Find(string n)
		{
			Transform current = this;
			foreach (string part in n.Split('/'))
			{
				current = current.m_Children.Find(c => c.name == part);
				if ((object)current == null)
				{
					return null;
				}
			}
			return current;
		}

		/// <summary>
		/// A root transform gives 0 in this stub, while Unity gives its index among the scene's
		/// root objects.
		/// </summary>
		public int GetSiblingIndex() => (object)m_Parent != null ? m_Parent.m_Children.IndexOf(this) : 0;

		public void SetSiblingIndex(int index)
		{
			// Without a parent nothing moves in this stub, while Unity reorders the scene's root
			// objects.
			if ((object)m_Parent == null)
			{
				return;
			}
			List<Transform> siblings = m_Parent.m_Children;
			siblings.Remove(this);
			siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), this);
		}

		public void SetAsFirstSibling() => SetSiblingIndex(0);

		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return m_LocalRotation.eulerAngles; }
			set { m_LocalRotation = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return (object)m_Parent != null ? m_Parent.TransformPoint(m_LocalPosition) : m_LocalPosition; }
			set { m_LocalPosition = (object)m_Parent != null ? m_Parent.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation
		{
			get { return (object)m_Parent != null ? m_Parent.rotation * m_LocalRotation : m_LocalRotation; }
			set { m_LocalRotation = (object)m_Parent != null ? Quaternion.Inverse(m_Parent.rotation) * value : value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>
		/// Multiplies the scales axis by axis and ignores rotation, while Unity derives lossyScale
		/// from the whole world matrix, so the two differ under a rotated, non-uniformly scaled
		/// parent.
		/// </summary>
		public Vector3 lossyScale => (object)m_Parent != null ? Vector3.Scale(m_Parent.lossyScale, m_LocalScale) : m_LocalScale;

		public Vector3 right => rotation * Vector3.right;

		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 local = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, point);
			return (object)m_Parent != null ? m_Parent.TransformPoint(local) : local;
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = (object)m_Parent != null ? m_Parent.InverseTransformPoint(point) : point;
			Vector3 unrotated = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
			return new Vector3(Div(unrotated.x, m_LocalScale.x), Div(unrotated.y, m_LocalScale.y), Div(unrotated.z, m_LocalScale.z));
		}

		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

		public void Rotate(Vector3 eulers)
		{
			Rotate(eulers, Space.Self);
		}

		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self)
			{
				m_LocalRotation = m_LocalRotation * q;
			}
			else
			{
				rotation = q * rotation;
			}
		}

		/// <summary>A destroyed GameObject keeps its Transform, so the hierarchy can still be walked.</summary>
		internal override void DestroyComponent()
		{
			m_Destroyed = true;
		}

		static float Div(float a, float b) => b == 0f ? 0f : a / b;
	}

	public enum Space
	{
		World,
		Self
	}
}
