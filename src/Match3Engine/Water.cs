using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// The background tile under a slot. Tiles are cached on the field so the HUD can darken them
    /// all at once.
    /// </summary>
    public class Water : MonoBehaviour
    {
        void Awake()
        {
            FieldAssistant.main.CacheItem(this);
        }

        void OnDestroy()
        {
            if (FieldAssistant.main)
            {
                FieldAssistant.main.RemoveCachedItem(this);
            }
        }
    }
}
