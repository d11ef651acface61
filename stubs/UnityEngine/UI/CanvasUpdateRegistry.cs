// Stand-in for the canvas update of Unity's UI (CanvasUpdateRegistry): once a frame, before canvases would draw, dirty layouts are laid out and dirty graphics rebuild their meshes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
	/// <summary>
	/// Unity runs this when canvases are about to render, after LateUpdate; here an enabled Canvas
	/// starts it from its LateUpdate, once a frame. Layout groups are laid out first (parents
	/// before children), then graphics rebuild their meshes. An exception in one element is logged
	/// and does not stop the others, as in Unity.
	/// </summary>
	internal static class CanvasUpdateRegistry
	{
		static readonly List<LayoutGroup> s_LayoutGroups = new List<LayoutGroup>();

		static readonly List<Graphic> s_DirtyGraphics = new List<Graphic>();

		static CanvasUpdateRegistry()
		{
			Canvas.s_WillRenderCanvases += PerformUpdate;
		}

		public static void AddLayoutGroup(LayoutGroup group)
		{
			if (!s_LayoutGroups.Contains(group))
			{
				s_LayoutGroups.Add(group);
			}
		}

		public static void RemoveLayoutGroup(LayoutGroup group)
		{
			s_LayoutGroups.Remove(group);
		}

		public static void RegisterGraphicForRebuild(Graphic graphic)
		{
			if (!s_DirtyGraphics.Contains(graphic))
			{
				s_DirtyGraphics.Add(graphic);
			}
		}

		static int Depth(Transform t)
		{
			int depth = 0;
			for (Transform p = t.parent; (object)p != null; p = p.parent)
			{
				depth++;
			}
			return depth;
		}

		internal static void PerformUpdate()
		{
			s_LayoutGroups.RemoveAll(g => !g);
			foreach (LayoutGroup group in s_LayoutGroups.OrderBy(g => Depth(g.transform)).ToArray())
			{
				if (group && group.IsActive() && group.NeedsLayout())
				{
					Run(group.RunLayout);
				}
			}
			Graphic[] graphics = s_DirtyGraphics.ToArray();
			s_DirtyGraphics.Clear();
			foreach (Graphic graphic in graphics)
			{
				if (graphic && graphic.IsActive())
				{
					Run(graphic.Rebuild);
				}
			}
		}

		static void Run(Action step)
		{
			try
			{
				step();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}
}
