/*
 * Defines an Image that recolors its mesh with a Gradient running from bottom to top, and a
 * progress bar that builds that gradient from its parts. GradientImage lets the base Image build
 * its mesh and records the distinct x and y positions and UVs. It then adds horizontal cuts at
 * each color key's height and rebuilds the mesh as a grid of quads colored band by band.
 * UIProgressBarWithGradient collects one color key per created part, placed at that part's
 * fraction of the maximum, and writes them into the image's gradient when data is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    public class GradientImage : Image
    {
        public Gradient gradient;

        /// <summary>
        /// These hold distinct coordinates from the base mesh and are reused between rebuilds;
        /// after sorting, entries are matched by index.
        /// </summary>
        private List<float> yUvs = new List<float>();
        private List<float> xUvs = new List<float>();
        private List<float> xPositions = new List<float>();
        private List<float> yPositions = new List<float>();

        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            base.OnPopulateMesh(toFill);

            // The vertex stream is the base Image's triangle list; with no vertices there is
            // nothing to recolor.
            List<UIVertex> vertices = new List<UIVertex>();
            toFill.GetUIVertexStream(vertices);

            if (vertices.Count == 0)
            {
                return;
            }

            Vector2 rectMin = rectTransform.rect.min;
            Vector2 rectMax = rectTransform.rect.max;

            float width = rectTransform.rect.width;
            float height = rectTransform.rect.height;

            if (gradient != null)
            {
                yUvs.Clear();
                xUvs.Clear();
                xPositions.Clear();
                yPositions.Clear();

                var colorKeys = gradient.colorKeys;

                for (int i = 0; i < vertices.Count; i++)
                {
                    var vert = vertices[i];

                    // Contains keeps each coordinate only once, so a plain quad gives two values
                    // per list.
                    if (!yUvs.Contains(vert.uv0.y))
                    {
                        yUvs.Add(vert.uv0.y);
                    }
                    if (!xUvs.Contains(vert.uv0.x))
                    {
                        xUvs.Add(vert.uv0.x);
                    }
                    if (!xPositions.Contains(vert.position.x))
                    {
                        xPositions.Add(vert.position.x);
                    }

                    if (!yPositions.Contains(vert.position.y))
                    {
                        yPositions.Add(vert.position.y);
                    }
                }

                // The base mesh is discarded, and only the grid built below is emitted.
                toFill.Clear();

                for (int i = 0; i < colorKeys.Length; i++)
                {
                    var colorKey = colorKeys[i];
                    // Converts the key time to a local y; for example, height 100, rectMin.y -50
                    // and time 0.5 give 0.
                    var keyX = height * colorKey.time + rectMin.y;


                    // A key that falls strictly inside a span gets a new cut with a linearly
                    // interpolated UV. A key on an existing edge or outside the rect adds nothing.
                    if (!yPositions.Contains(keyX))
                    {
                        for (int j = 0; j < yPositions.Count - 1; j++)
                        {
                            var a = yPositions[j];
                            var b = yPositions[j + 1];

                            if (keyX > a && keyX < b)
                            {
                                var aUv = yUvs[j];
                                var bUv = yUvs[j + 1];

                                // Example: span -50..50 with UV 0..1 and key y 0 gives
                                // (1-0)*(0+50)/100+0 = 0.5.
                                var newUv = (bUv - aUv) * (keyX - a) / (b - a) + aUv;

                                if (!yUvs.Contains(newUv))
                                {
                                    yUvs.Add(newUv);
                                    yPositions.Add(keyX);
                                    break;
                                }
                            }
                        }
                    }
                }

                // The lists are sorted separately, so the k-th y position pairs with the k-th y
                // UV; this relies on UV rising with position.
                yUvs.Sort();
                xUvs.Sort();
                xPositions.Sort();
                yPositions.Sort();

                // At least two color keys are required here.
                var actualKey = colorKeys[0];
                var nextKey = colorKeys[1];

                for (int i = 0; i < yPositions.Count - 1; i++)
                {
                    var startY = yPositions[i];
                    var uvStartY = yUvs[i];

                    var endY = yPositions[i + 1];
                    var uvEndY = yUvs[i + 1];

                    // Picks the first key at or above the band's top edge as the band's upper
                    // color.
                    for (int j = 1; j < colorKeys.Length; j++)
                    {
                        var nextColorKey = colorKeys[j];
                        var keyY = nextColorKey.time * height + rectMin.y;

                        if (endY <= keyY)
                        {
                            nextKey = nextColorKey;
                            break;
                        }
                    }

                    for (int j = 0; j < xPositions.Count - 1; j++)
                    {
                        var startX = xPositions[j];
                        var uvStartX = xUvs[j];

                        var endX = xPositions[j + 1];
                        var uvEndX = xUvs[j + 1];

                        var segment = CreateSegment(
                            new Vector2(startX, startY),
                            new Vector2(endX, endY),
                            new Vector2(uvStartX, uvStartY),
                            new Vector2(uvEndX, uvEndY),
                            gradient.mode == GradientMode.Blend ? actualKey.color : nextKey.color,
                            nextKey.color);

                        toFill.AddUIVertexQuad(segment);
                    }
                    // This band's top key becomes the next band's bottom key.
                    actualKey = nextKey;
                }
            }
        }

        /// <summary>
        /// Builds a quad in the order bottom-left, top-left, top-right, bottom-right, with
        /// startColor on the bottom edge and endColor on the top edge.
        /// </summary>
        protected UIVertex[] CreateSegment(Vector2 startPosition, Vector2 endPosition, Vector2 startUV, Vector2 endUV, Color32 startColor, Color32 endColor)
        {
            UIVertex[] addVertex = new UIVertex[4];
            addVertex[0] = new UIVertex()
            {
                uv0 = new Vector2(startUV.x, startUV.y),
                color = startColor,
                position = new Vector2(startPosition.x, startPosition.y)
            };
            addVertex[1] = new UIVertex()
            {
                uv0 = new Vector2(startUV.x, endUV.y),
                color = endColor,
                position = new Vector2(startPosition.x, endPosition.y)
            };
            addVertex[2] = new UIVertex()
            {
                uv0 = new Vector2(endUV.x, endUV.y),
                color = endColor,
                position = new Vector2(endPosition.x, endPosition.y)
            };
            addVertex[3] = new UIVertex()
            {
                uv0 = new Vector2(endUV.x, startUV.y),
                color = startColor,
                position = new Vector2(endPosition.x, startPosition.y)
            };
            return addVertex;
        }

        private class GradientColorKeyComparer : IComparer<GradientColorKey>
        {
            public int Compare(GradientColorKey x, GradientColorKey y)
            {
                // Orders keys by ascending time, and equal times compare as 0.
                return x.time != y.time ? x.time > y.time ? 1 : -1 : 0;
            }
        }
    }
}

public class UIProgressBarWithGradient : UIProgressBarWithCustomParts
{
    [SerializeField]
    protected GradientImage m_GradientImage;
    [SerializeField]
    protected List<GradientColorKey> m_ColorKeys;

    /// <summary>
    /// Adds a gradient key for part index at value/m_MaxValue, using the color of key index+1. For
    /// example, index 0, value 30 and max 120 give time 0.25 with the second key's color. Indices
    /// at or past the last key add nothing.
    /// </summary>
    public override void CreatePart(int index, int value)
    {
        base.CreatePart(index, value);

        var colorKeys = m_GradientImage.gradient.colorKeys;

        // The list is seeded only when null, so an existing list keeps its keys across calls.
        m_ColorKeys = m_ColorKeys ?? new List<GradientColorKey> { colorKeys[0] };

        if (index < colorKeys.Length - 1)
        {
            // The float cast avoids integer division, which would give 0 for any value below the
            // maximum.
            var gradientKey = new GradientColorKey { time = (float)value / m_MaxValue, color = colorKeys[index + 1].color };
            // GradientColorKey is a struct, so Contains compares time and color values and skips
            // exact duplicates.
            if (!m_ColorKeys.Contains(gradientKey))
            {
                m_ColorKeys.Add(gradientKey);
            }
        }
    }

    public override void SetData(int maxValue, int needValue, int oldValue, bool needAnimation, bool isFull = false)
    {
        // isFull is always passed to the base as false, whatever the caller gives.
        base.SetData(maxValue, needValue, oldValue, needAnimation, false);
        // Replaces the gradient's color keys with the collected list while keeping its alpha keys.
        m_GradientImage.gradient.SetKeys(m_ColorKeys.ToArray(), m_GradientImage.gradient.alphaKeys);
    }
}
