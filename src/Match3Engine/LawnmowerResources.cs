/*
 * Hands out lawnmower sprites from arrays filled in the inspector. Per-colour arrays hold one
 * block of _colorCount sprites for each direction, so their index is direction * _colorCount +
 * color. Per-direction arrays are indexed by direction alone. Every getter goes through Get.
 */
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// The sprites of a lawnmower: bodies, liquids and rivets per colour, glass and blades per
    /// direction. Arrays are indexed by direction (and colour as direction * colours + colour); a
    /// missing sprite gives null.
    /// </summary>
    public class LawnmowerResources : MonoBehaviour
    {
        /// <summary>
        /// This is the length of each direction's block in the per-colour arrays, and it has to
        /// match how those arrays are laid out.
        /// </summary>
        [SerializeField] private int _colorCount = 7;
        [SerializeField] private Sprite[] _bodies = new Sprite[0];
        [SerializeField] private Sprite[] _liquids = new Sprite[0];
        [SerializeField] private Sprite[] _rivets = new Sprite[0];
        [SerializeField] private Sprite[] _glasses = new Sprite[0];
        [SerializeField] private Sprite[] _blades = new Sprite[0];
        [SerializeField] private Sprite[] _bladesOver = new Sprite[0];

        public Sprite GetBody(MoveDirection direction, int color)
        {
            // With 7 colours, direction 2 and colour 3 give index 2 * 7 + 3 = 17.
            return Get(_bodies, (int)direction * _colorCount + color);
        }

        public Sprite GetLiquid(MoveDirection direction, int color)
        {
            return Get(_liquids, (int)direction * _colorCount + color);
        }

        public Sprite GetRivet(MoveDirection direction, int color)
        {
            return Get(_rivets, (int)direction * _colorCount + color);
        }

        public Sprite GetGlass(MoveDirection direction)
        {
            return Get(_glasses, (int)direction);
        }

        public Sprite GetBlade(MoveDirection direction)
        {
            return Get(_blades, (int)direction);
        }

        public Sprite GetBladeOver(MoveDirection direction)
        {
            return Get(_bladesOver, (int)direction);
        }

        private static Sprite Get(Sprite[] sprites, int index)
        {
            // A null array, a negative index or an index past the end gives null rather than
            // throwing, so callers must expect a missing sprite.
            return sprites != null && 0 <= index && index < sprites.Length ? sprites[index] : null;
        }
    }
}
