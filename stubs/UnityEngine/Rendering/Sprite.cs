// Stand-in for Unity's Sprite: a rectangle of a texture with a pivot, pixels-per-unit and 9-slice border.
using System;

namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		internal Texture2D m_Texture;

		internal Rect m_Rect;

		/// <summary>Pivot in pixels from the rect's bottom-left corner.</summary>
		internal Vector2 m_Pivot;

		internal float m_PixelsPerUnit = 100f;

		/// <summary>9-slice border in pixels: left, bottom, right, top.</summary>
		internal Vector4 m_Border;

		/// <summary>A blank sprite: what Resources hands out for art that has no file.</summary>
		public Sprite()
		{
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			if (texture == null)
			{
				throw new ArgumentNullException(nameof(texture));
			}
			if (rect.x < 0f || rect.y < 0f || rect.width <= 0f || rect.height <= 0f || rect.xMax > texture.width || rect.yMax > texture.height)
			{
				Debug.LogError("Could not create sprite (" + rect.x + ", " + rect.y + ", " + rect.width + ", " + rect.height + ") from a " + texture.width + "x" + texture.height + " texture.");
				return null;
			}
			return new Sprite
			{
				m_Texture = texture,
				m_Rect = rect,
				m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
				m_PixelsPerUnit = pixelsPerUnit > 0f ? pixelsPerUnit : 100f
			};
		}
	}
}
