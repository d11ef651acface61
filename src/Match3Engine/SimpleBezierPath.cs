using UnityEngine;

namespace Match3Engine
{
    public static class SimpleBezierPath
    {
        /// <summary>
        /// Fills path with points spread evenly in t along the cubic curve from start to end with
        /// control points first and second; path[0] is start and the last entry is end.
        /// </summary>
        public static void GetPath(Vector3 start, Vector3 first, Vector3 second, Vector3 end, ref Vector3[] path)
        {
            int last = path.Length - 1;
            for (int i = 0; i <= last; i++)
            {
                float t = last == 0 ? 1f : (float)i / last;
                float u = 1f - t;
                path[i] = u * u * u * start + 3f * u * u * t * first + 3f * u * t * t * second + t * t * t * end;
            }
        }
    }
}
