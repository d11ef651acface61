// Stand-in for Unity's UnityEngine.UI.ScrollRect: content scrolled inside the view, with the normalized scroll position computed from their bounds.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// The view is the ScrollRect's own rect. No dragging or inertia runs here; the scroll position
	/// is read and set from where the content's rect lies in the view, as Unity computes it. As in
	/// Unity, onValueChanged fires in LateUpdate when the content moved or the content or view
	/// changed size since the last check.
	/// </summary>
	public class ScrollRect : UIBehaviour
	{
		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2>
		{
		}

		[SerializeField]
		RectTransform m_Content;

		[SerializeField]
		ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

		Vector2 m_PrevPosition;

		Vector2 m_PrevContentSize;

		Vector2 m_PrevViewSize;

		protected ScrollRect()
		{
		}

		public RectTransform content => m_Content;

		public ScrollRectEvent onValueChanged => m_OnValueChanged;

		RectTransform ViewRect => (RectTransform)transform;

		/// <summary>
		/// 0 when the content's bottom is at the view's bottom, 1 when its top is at the view's top.
		/// Content no taller than the view gives 1 if it sits above the view's bottom, else 0.
		/// </summary>
		public float verticalNormalizedPosition
		{
			get { return GetNormalizedPosition(1); }
			set { SetNormalizedPosition(value, 1); }
		}

		float GetNormalizedPosition(int axis)
		{
			if (m_Content == null)
			{
				return 0f;
			}
			GetBounds(axis, out float viewMin, out float viewSize, out float contentMin, out float contentSize);
			if (contentSize <= viewSize)
			{
				return viewMin > contentMin ? 1f : 0f;
			}
			return (viewMin - contentMin) / (contentSize - viewSize);
		}

		void SetNormalizedPosition(float value, int axis)
		{
			if (m_Content == null)
			{
				return;
			}
			GetBounds(axis, out float viewMin, out float viewSize, out float contentMin, out float contentSize);
			float hidden = contentSize - viewSize;
			float wantedMin = viewMin - value * hidden;
			Vector2 anchored = m_Content.anchoredPosition;
			float moved = anchored[axis] + wantedMin - contentMin;
			if (Mathf.Abs(anchored[axis] - moved) > 0.01f)
			{
				anchored[axis] = moved;
				m_Content.anchoredPosition = anchored;
			}
		}

		/// <summary>Start and length on one axis of the view and of the content's corners, in the view's space.</summary>
		void GetBounds(int axis, out float viewMin, out float viewSize, out float contentMin, out float contentSize)
		{
			Rect view = ViewRect.rect;
			viewMin = view.min[axis];
			viewSize = view.size[axis];
			var corners = new Vector3[4];
			m_Content.GetWorldCorners(corners);
			float min = float.MaxValue;
			float max = float.MinValue;
			foreach (Vector3 corner in corners)
			{
				float p = ViewRect.InverseTransformPoint(corner)[axis];
				min = Mathf.Min(min, p);
				max = Mathf.Max(max, p);
			}
			contentMin = min;
			contentSize = max - min;
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			RememberState();
		}

		void RememberState()
		{
			if (m_Content == null)
			{
				return;
			}
			m_PrevPosition = m_Content.anchoredPosition;
			m_PrevContentSize = m_Content.rect.size;
			m_PrevViewSize = ViewRect.rect.size;
		}

		void LateUpdate()
		{
			if (m_Content == null)
			{
				return;
			}
			if (m_Content.anchoredPosition != m_PrevPosition || m_Content.rect.size != m_PrevContentSize || ViewRect.rect.size != m_PrevViewSize)
			{
				RememberState();
				m_OnValueChanged.Invoke(new Vector2(GetNormalizedPosition(0), GetNormalizedPosition(1)));
			}
		}
	}
}
