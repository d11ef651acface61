using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// An obstacle fixed in a slot: nothing falls into or through it and it takes no hits.
    /// </summary>
    public class Immovable : MonoBehaviour
    {
        public int id;
    }
}
