/*
 * Draws an Image split into horizontal bands, each textured from its own sprite. Each SpritePart
 * has a sprite and a fillAmount height from 0 at the bottom to 1 at the top. OnPopulateMesh lets
 * the base Image build its mesh and collects the distinct x and y positions and UVs of its
 * vertices. It adds extra y cuts at each part's height with interpolated UVs, then rebuilds the
 * mesh as a grid of quads. Each band's UVs are shifted by the offset between the main sprite's
 * outer UVs and that band's sprite.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Sprites;

namespace UnityEngine.UI
{
	public class ComplexImage : Image
	{
		[Serializable]
		public struct SpritePart
		{
			public Sprite sprite;
			[Range(0, 1)]
			public float fillAmount;
			public Vector2 uvOffset;
		}

		/// <summary>
		/// OnPopulateMesh inserts the main sprite at index 0 with fillAmount 0 and rewrites every
		/// entry's uvOffset.
		/// </summary>
		public List<SpritePart> sprites = new List<SpritePart>();

		/// <summary>
		/// Scratch lists reused between rebuilds and cleared at the start of each pass.
		/// </summary>
		List<float> yUvs = new List<float>();
		List<float> xUvs = new List<float>();
		List<float> xPositions = new List<float>();
		List<float> yPositions = new List<float>();
		
		protected override void OnPopulateMesh(VertexHelper toFill)
		{
			base.OnPopulateMesh(toFill);

			var main_sprite_part = new SpritePart()
			{
				sprite = sprite,
				fillAmount = 0.0f,
				uvOffset = Vector2.zero
			};

			// Contains compares sprite, fillAmount and uvOffset. The main part's offset is
			// recomputed as zero, so after the first pass it matches and is not inserted again
			// while the sprite stays the same.
			if (sprites.Contains(main_sprite_part) == false)
			{
				sprites.Insert(0, main_sprite_part);
			}

			for (int i = 0; i < sprites.Count; i++)
			{
				var sprite_part = sprites[i];
				var outer_uv0 = DataUtility.GetOuterUV(sprite);
				var outer_uv1 = DataUtility.GetOuterUV(sprite_part.sprite);

				// Later subtracting this offset moves UVs from the main sprite's rectangle onto
				// the part's: main at x 0.5 and part at 0.25 give an offset of 0.25.
				sprite_part.uvOffset = new Vector2(outer_uv0.x - outer_uv1.x, outer_uv0.y - outer_uv1.y);

				sprites[i] = sprite_part;
			}

			var vertices = new List<UIVertex>();
			
			toFill.GetUIVertexStream(vertices);

			if (vertices.Count == 0) return;
			
			var min = rectTransform.rect.min;
			var max = rectTransform.rect.max;
			var width  = rectTransform.rect.width;
			var height = rectTransform.rect.height;

			yUvs.Clear();
			xUvs.Clear();
			xPositions.Clear();
			yPositions.Clear();
			
			for (int i = 0; i < vertices.Count; i++)
			{
				var vertex = vertices[i];
				
				if (yUvs.Contains(vertex.uv0.y) == false)
				{
					yUvs.Add(vertex.uv0.y);
				}
				
				if (xUvs.Contains(vertex.uv0.x) == false)
				{
					xUvs.Add(vertex.uv0.x);
				}
				
				if (xPositions.Contains(vertex.position.x) == false)
				{
					xPositions.Add(vertex.position.x);
				}
				
				if (yPositions.Contains(vertex.position.y) == false)
				{
					yPositions.Add(vertex.position.y);
				}
			}
			
			toFill.Clear();
			
			for (int i = 0; i < sprites.Count; i++)
			{
				var part = sprites[i];

				var part_position_y = height * part.fillAmount + min.y;
				
				// Adds a y cut with a linearly interpolated UV. Height 100, min.y -50 and
				// fillAmount 0.3 give y -20, which lies between -50 and 50 with UVs 0 and 1 and so
				// gets UV 0.3. Heights outside every vertex pair add no cut.
				if (yPositions.Contains(part_position_y) == false)
				{
					for (int j = 0; j < yPositions.Count - 1; j++)
					{
						var position_1 = yPositions[j];
						var position_2 = yPositions[j + 1];
						
						if (part_position_y > position_1 && part_position_y < position_2)
						{
							var uv_1 = yUvs[j];
							var uv_2 = yUvs[j + 1];

							var uv_3 = (uv_2 - uv_1) * (part_position_y - position_1) / (position_2 - position_1) + uv_1;

							if (yUvs.Contains(uv_3) == false)
							{
								yUvs.Add(uv_3);
								yPositions.Add(part_position_y);
							}

							break;
						}
					}
				}
			}

			// Sorting each list separately still pairs index k of positions with index k of UVs,
			// because in the simple image mesh UV rises with position.
			yUvs.Sort();
			xUvs.Sort();
			xPositions.Sort();
			yPositions.Sort();
			
			var previous = sprites[0];
			var next = sprites.Count > 1 ? sprites[1] : sprites[0];

			for (int k = 0; k < yPositions.Count - 1; k++)
			{
				var position_1 = yPositions[k];
				var uv_1 = yUvs[k];

				var position_2 = yPositions[k + 1];
				var uv_2 = yUvs[k + 1];

				// next becomes the first part after the main one whose height reaches this band's
				// top. If none does, it keeps the previous band's choice, which starts as
				// sprites[1].
				for (int j = 1; j < sprites.Count; j++)
				{
					var part = sprites[j];
					
					var part_position_y = part.fillAmount * height + min.y;

					if (position_2 <= part_position_y)
					{
						next = part;
						break;
					}
				}

				uv_1 -= next.uvOffset.y;
				uv_2 -= next.uvOffset.y;

				for (int j = 0; j < xPositions.Count - 1; j++)
				{
					var x_position_1 = xPositions[j];
					var x_uv_1 = xUvs[j];

					var x_position_2 = xPositions[j + 1];
					var x_uv_2 = xUvs[j + 1];

					x_uv_1 -= next.uvOffset.x;
					x_uv_2 -= next.uvOffset.x;
					
					// One quad per column and band, with white vertex colors.
					var segment = CreateSegment(new Vector2(x_position_1, position_1), new Vector2(x_position_2, position_2), new Vector2(x_uv_1, uv_1), new Vector2(x_uv_2, uv_2), Color.white, Color.white);

					toFill.AddUIVertexQuad(segment);
				}

				previous = next;
			}
		}
		
		/// <summary>
		/// Builds a quad in the order bottom-left, top-left, top-right, bottom-right, taking UVs
		/// from the matching corners.
		/// </summary>
		protected UIVertex[] CreateSegment(Vector2 startPosition, Vector2 endPosition, Vector2 startUV, Vector2 endUV, Color32 startColor, Color32 endColor)
		{
			var quad = new UIVertex[4];

			quad[0] = new UIVertex
			{
				uv0 = new Vector2(startUV.x, startUV.y),
				color = startColor,
				position = new Vector2(startPosition.x, startPosition.y)
			};
			quad[1] = new UIVertex
			{
				uv0 = new Vector2(startUV.x, endUV.y),
				color = endColor,
				position = new Vector2(startPosition.x, endPosition.y)
			};
			quad[2] = new UIVertex
			{
				uv0 = new Vector2(endUV.x, endUV.y),
				color = endColor,
				position = new Vector2(endPosition.x, endPosition.y)
			};
			quad[3] = new UIVertex
			{
				uv0 = new Vector2(endUV.x, startUV.y),
				color = startColor,
				position = new Vector2(endPosition.x, startPosition.y)
			};

			return quad;
		}
	}
}
