using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// Small helpers shared by the match-3 board and its effects.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// The four sides that share an edge with a slot.
        /// </summary>
        public static readonly Side[] straightSides = { Side.Top, Side.Bottom, Side.Right, Side.Left };

        /// <summary>
        /// The grid offset (x, y) of the neighbour on each straight side, keyed by the side's value.
        /// </summary>
        public static readonly Dictionary<int, int[]> DirMap = new Dictionary<int, int[]>
        {
            { (int)Side.Top, new[] { 0, 1 } },
            { (int)Side.Bottom, new[] { 0, -1 } },
            { (int)Side.Left, new[] { -1, 0 } },
            { (int)Side.Right, new[] { 1, 0 } }
        };

        /// <summary>
        /// Moves up to count items, picked at random, from source to the end of target. The moved
        /// items are removed from source; with fewer items than count, all of them move.
        /// </summary>
        public static void RandomMigrate<T>(this List<T> target, List<T> source, int count)
        {
            for (int i = 0; i < count && source.Count > 0; i++)
            {
                int index = UnityEngine.Random.Range(0, source.Count);
                target.Add(source[index]);
                source.RemoveAt(index);
            }
        }

        /// <summary>
        /// Turns v around the z axis by angle degrees, counter-clockwise; z is kept.
        /// </summary>
        public static Vector3 Rotate2DVec(Vector3 v, float angle)
        {
            float radians = angle * Mathf.Deg2Rad;
            float sin = Mathf.Sin(radians);
            float cos = Mathf.Cos(radians);
            return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }

        /// <summary>
        /// Coroutine that ends once condition has held for delay seconds in a row; each frame where
        /// it fails starts the count again.
        /// </summary>
        public static IEnumerator WaitFor(Func<bool> condition, float delay)
        {
            float time = 0f;
            while (time <= delay)
            {
                if (condition())
                {
                    time += Time.deltaTime;
                }
                else
                {
                    time = 0f;
                }
                yield return null;
            }
        }
    }
}
