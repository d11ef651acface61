// Stand-in for Unity's RectTransform: anchors, pivot and size of a UI element inside its parent's rect.
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		[SerializeField]
		Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);

		[SerializeField]
		Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);

		[SerializeField]
		Vector2 m_SizeDelta = new Vector2(100f, 100f);

		[SerializeField]
		Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

		Vector2 ParentSize => parent is RectTransform p ? p.rect.size : Vector2.zero;

		Vector2 AnchorReference
		{
			get
			{
				Vector2 size = ParentSize;
				Vector2 parentPivot = parent is RectTransform p ? p.pivot : Vector2.zero;
				Vector2 anchor = Vector2.Lerp(m_AnchorMin, m_AnchorMax, 0.5f) + Vector2.Scale(m_AnchorMax - m_AnchorMin, m_Pivot - new Vector2(0.5f, 0.5f));
				return Vector2.Scale(anchor - parentPivot, size);
			}
		}

		/// <summary>
		/// This value is derived from localPosition, so changing the anchors, the pivot or the
		/// parent's size shifts anchoredPosition, while Unity keeps anchoredPosition and moves the
		/// element instead.
		/// </summary>
		public Vector2 anchoredPosition
		{
			get { return (Vector2)localPosition - AnchorReference; }
			set
			{
				Vector2 p = AnchorReference + value;
				localPosition = new Vector3(p.x, p.y, localPosition.z);
			}
		}

		public Vector2 anchorMin
		{
			get { return m_AnchorMin; }
			set { m_AnchorMin = value; }
		}

		public Vector2 anchorMax
		{
			get { return m_AnchorMax; }
			set { m_AnchorMax = value; }
		}

		public Vector2 sizeDelta
		{
			get { return m_SizeDelta; }
			set { m_SizeDelta = value; }
		}

		public Vector2 pivot
		{
			get { return m_Pivot; }
			set { m_Pivot = value; }
		}

		/// <summary>The lower-left corner of the rect relative to the lower-left anchor.</summary>
		public Vector2 offsetMin => anchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot);

		/// <summary>The upper-right corner of the rect relative to the upper-right anchor.</summary>
		public Vector2 offsetMax => anchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot);

		public Rect rect
		{
			get
			{
				Vector2 size = m_SizeDelta + Vector2.Scale(m_AnchorMax - m_AnchorMin, ParentSize);
				return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
			}
		}

		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			// A null or short array throws here, while Unity logs an error and returns.
			Rect r = rect;
			fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin));
			fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax));
			fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax));
			fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin));
		}
	}
}
