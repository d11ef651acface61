using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// Marks a slot where collectible chips (juice, ice mushrooms, hats) leave the field once they
    /// come to rest on it.
    /// </summary>
    public class Collector : MonoBehaviour
    {
    }
}
