/*
 * Abstract fly component whose FlyTo returns the flight duration that callers wait for.
 */
using UnityEngine;

namespace Match3Engine
{
    public abstract class FlyAnimation : MonoBehaviour
    {
        public abstract float FlyTo(Vector3 pos, Vector3 scale, float timeScale = 1f);
    }
}
