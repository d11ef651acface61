/*
 * Scales its object uniformly in every LateUpdate, following the camera's orthographic size.
 */
using UnityEngine;

namespace Match3Engine
{
    public class BackgroundScaler : MonoBehaviour
    {
        public Camera targetCamera;
        public float minSize = 5;
        public float multiplier = 0.2f;

        void LateUpdate()
        {
            // The size is floored at minSize. For example, with multiplier 0.2 a size of 8 gives a
            // scale of 1.6, and a size of 3 is raised to 5, giving 1.
            transform.localScale = Vector3.one * Mathf.Max(minSize, targetCamera.orthographicSize) * multiplier;
        }
    }
}
