using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// One end of a portal pair: chips that would fall out of the input end come out of the
    /// output end with the same id.
    /// </summary>
    public class Portal : MonoBehaviour
    {
        public int id;
        public bool isInput;
    }
}
