// Stand-in for Unity's UnityEngine.Sprites.DataUtility: the texture coordinates of a sprite, computed from its rect, texture and border.
namespace UnityEngine.Sprites
{
	public static class DataUtility
	{
		/// <summary>
		/// The sprite's rect in its texture as UVs: (xMin, yMin, xMax, yMax). A sprite with no
		/// texture covers a whole texture of its own, (0, 0, 1, 1); no sprite gives zero.
		/// </summary>
		public static Vector4 GetOuterUV(Sprite sprite)
		{
			if (sprite == null)
			{
				return Vector4.zero;
			}
			return ToUV(sprite, sprite.m_Rect);
		}

		/// <summary>The UVs of the sprite's rect without its 9-slice border.</summary>
		internal static Vector4 GetInnerUV(Sprite sprite)
		{
			if (sprite == null)
			{
				return Vector4.zero;
			}
			Rect r = sprite.m_Rect;
			Vector4 b = sprite.m_Border;
			return ToUV(sprite, new Rect(r.x + b.x, r.y + b.y, r.width - b.x - b.z, r.height - b.y - b.w));
		}

		static Vector4 ToUV(Sprite sprite, Rect area)
		{
			Texture2D texture = sprite.m_Texture;
			if (texture == null || texture.width == 0 || texture.height == 0)
			{
				Rect r = sprite.m_Rect;
				if (r.width == 0f || r.height == 0f)
				{
					return new Vector4(0f, 0f, 1f, 1f);
				}
				return new Vector4((area.x - r.x) / r.width, (area.y - r.y) / r.height, (area.xMax - r.x) / r.width, (area.yMax - r.y) / r.height);
			}
			float w = texture.width;
			float h = texture.height;
			return new Vector4(area.x / w, area.y / h, area.xMax / w, area.yMax / h);
		}
	}
}
