// Stand-in for Unity's DrivenRectTransformTracker and DrivenTransformProperties: marks of which RectTransform values a layout drives (an editor-only record in a player).
using System;

namespace UnityEngine
{
	[Flags]
	public enum DrivenTransformProperties
	{
		None = 0,
		AnchoredPosition = 6,
		Anchors = 3840,
		SizeDelta = 12288
	}

	/// <summary>
	/// In a Unity player the tracker only serves the editor (it greys out driven fields in the
	/// inspector); at run time adding and clearing change nothing, and so it is here.
	/// </summary>
	public struct DrivenRectTransformTracker
	{
		public void Add(Object driver, RectTransform rectTransform, DrivenTransformProperties drivenProperties)
		{
		}

		public void Clear()
		{
		}
	}
}
