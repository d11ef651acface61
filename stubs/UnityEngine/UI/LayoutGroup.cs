// Stand-in for Unity's UnityEngine.UI.LayoutGroup: the base of layout groups, which place their active child RectTransforms at each canvas update.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// A layout pass runs CalculateLayoutInputHorizontal, SetLayoutHorizontal,
	/// CalculateLayoutInputVertical and SetLayoutVertical, at the canvas update after the group
	/// became dirty: when it is enabled, when a property set through SetProperty changes, and when
	/// its size or its active children change (what Unity learns from its transform messages).
	/// </summary>
	public abstract class LayoutGroup : UIBehaviour
	{
		[SerializeField]
		protected RectOffset m_Padding = new RectOffset();

		[SerializeField]
		protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

		protected DrivenRectTransformTracker m_Tracker;

		readonly List<RectTransform> m_RectChildren = new List<RectTransform>();

		Vector2 m_TotalMinSize;

		Vector2 m_TotalPreferredSize;

		Vector2 m_TotalFlexibleSize;

		bool m_Dirty;

		/// <summary>The children and own size seen at the last layout pass, to notice changes.</summary>
		readonly List<object> m_LaidOut = new List<object>();

		protected LayoutGroup()
		{
		}

		public RectOffset padding => m_Padding;

		protected RectTransform rectTransform => (RectTransform)transform;

		/// <summary>The active child RectTransforms that the last pass laid out.</summary>
		protected List<RectTransform> rectChildren => m_RectChildren;

		/// <summary>Collects the active children; the vertical pass and the set passes work on them.</summary>
		public virtual void CalculateLayoutInputHorizontal()
		{
			m_RectChildren.Clear();
			foreach (Transform child in rectTransform)
			{
				if (child is RectTransform rect && child.gameObject.activeInHierarchy)
				{
					m_RectChildren.Add(rect);
				}
			}
			m_Tracker.Clear();
		}

		public abstract void CalculateLayoutInputVertical();

		public abstract void SetLayoutHorizontal();

		public abstract void SetLayoutVertical();

		protected override void OnEnable()
		{
			base.OnEnable();
			CanvasUpdateRegistry.AddLayoutGroup(this);
			SetDirty();
		}

		protected override void OnDisable()
		{
			m_Tracker.Clear();
			CanvasUpdateRegistry.RemoveLayoutGroup(this);
			base.OnDisable();
		}

		/// <summary>Space from the rect's left (axis 0) or top (axis 1) edge to the block of children, by padding and child alignment.</summary>
		protected float GetStartOffset(int axis, float requiredSpaceWithoutPadding)
		{
			float requiredSpace = requiredSpaceWithoutPadding + (axis == 0 ? padding.horizontal : padding.vertical);
			float availableSpace = rectTransform.rect.size[axis];
			float surplusSpace = availableSpace - requiredSpace;
			float alignment = axis == 0 ? (int)m_ChildAlignment % 3 * 0.5f : (int)m_ChildAlignment / 3 * 0.5f;
			return (axis == 0 ? padding.left : padding.top) + surplusSpace * alignment;
		}

		/// <summary>Records the group's own min, preferred and flexible size on one axis.</summary>
		protected void SetLayoutInputForAxis(float totalMin, float totalPreferred, float totalFlexible, int axis)
		{
			m_TotalMinSize[axis] = totalMin;
			m_TotalPreferredSize[axis] = totalPreferred;
			m_TotalFlexibleSize[axis] = totalFlexible;
		}

		/// <summary>
		/// Places a child on one axis: anchored to the left (axis 0) or top (axis 1) edge, pos from
		/// that edge to the child's near side, and size its size on that axis.
		/// </summary>
		protected void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size)
		{
			if (rect == null)
			{
				return;
			}
			m_Tracker.Add(this, rect, DrivenTransformProperties.Anchors | DrivenTransformProperties.AnchoredPosition | DrivenTransformProperties.SizeDelta);
			float edge = axis == 0 ? 0f : 1f;
			Vector2 anchorMin = rect.anchorMin;
			Vector2 anchorMax = rect.anchorMax;
			anchorMin[axis] = edge;
			anchorMax[axis] = edge;
			rect.anchorMin = anchorMin;
			rect.anchorMax = anchorMax;
			Vector2 sizeDelta = rect.sizeDelta;
			sizeDelta[axis] = size;
			rect.sizeDelta = sizeDelta;
			Vector2 anchored = rect.anchoredPosition;
			anchored[axis] = axis == 0 ? pos + size * rect.pivot[axis] : -pos - size * (1f - rect.pivot[axis]);
			rect.anchoredPosition = anchored;
		}

		/// <summary>Sets a property and, if it changed, makes the group lay out again.</summary>
		protected void SetProperty<T>(ref T currentValue, T newValue)
		{
			if (currentValue == null && newValue == null || currentValue != null && currentValue.Equals(newValue))
			{
				return;
			}
			currentValue = newValue;
			SetDirty();
		}

		/// <summary>Asks for a layout pass at the next canvas update.</summary>
		protected internal void SetDirty()
		{
			if (IsActive())
			{
				m_Dirty = true;
			}
		}

		List<object> CurrentShape()
		{
			var shape = new List<object> { rectTransform.rect.size };
			foreach (Transform child in rectTransform)
			{
				if (child.gameObject.activeInHierarchy)
				{
					shape.Add(child);
				}
			}
			return shape;
		}

		internal bool NeedsLayout()
		{
			if (m_Dirty)
			{
				return true;
			}
			List<object> shape = CurrentShape();
			if (shape.Count != m_LaidOut.Count)
			{
				return true;
			}
			for (int i = 0; i < shape.Count; i++)
			{
				if (!Equals(shape[i], m_LaidOut[i]))
				{
					return true;
				}
			}
			return false;
		}

		internal void RunLayout()
		{
			m_Dirty = false;
			m_LaidOut.Clear();
			m_LaidOut.AddRange(CurrentShape());
			CalculateLayoutInputHorizontal();
			SetLayoutHorizontal();
			CalculateLayoutInputVertical();
			SetLayoutVertical();
		}
	}
}
