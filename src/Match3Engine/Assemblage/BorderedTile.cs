using UnityEngine;

namespace Match3Engine.Assemblage
{
    /// <summary>
    /// A tile that draws a border on each of its four sides (indexed by the side's value, as in
    /// Utils.DirMap) where Env is set, that is where it has no like neighbour.
    /// </summary>
    public class BorderedTile : MonoBehaviour
    {
        public bool[] Env = new bool[4];

        [SerializeField]
        private GameObject[] _borders = new GameObject[0];

        /// <summary>
        /// Shows the border pieces whose side is set in Env.
        /// </summary>
        public void UpdateState()
        {
            for (int i = 0; i < _borders.Length && i < Env.Length; i++)
            {
                if (_borders[i])
                {
                    _borders[i].SetActive(Env[i]);
                }
            }
        }
    }
}
