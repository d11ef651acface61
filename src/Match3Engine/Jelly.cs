using Match3Engine.Core.EventSystem;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// Grass under a cell. Every chip cleared in the cell cuts one level of it (once per session
    /// event); the last level counts for the grass goal and uncovers what lies beneath.
    /// </summary>
    public class Jelly : MonoBehaviour, IJellyEventHandler
    {
        public const int CollectId = 18;

        [System.NonSerialized]
        public Slot slot;
        public int level = 1;

        private int _eventCount = -1;

        void Awake()
        {
            FieldAssistant.main.CacheItem(this);
            EventManager.AddHandler(this);
        }

        void OnDestroy()
        {
            EventManager.RemoveHandler(this);
            if (FieldAssistant.main)
            {
                FieldAssistant.main.RemoveCachedItem(this);
            }
        }

        public void OnChipDestroy(Slot destroyedSlot)
        {
            if (destroyedSlot != slot || level <= 0 || _eventCount == SessionAssistant.EventCount)
            {
                return;
            }
            _eventCount = SessionAssistant.EventCount;

            AudioAssistant.Shot("GrassCrush");
            if (0 < --level)
            {
                return;
            }

            SessionAssistant.logic.Collect(new CollectItemData
            {
                id = CollectId,
                item = transform,
                bornPos = transform.position,
                prefabName = "GrassCollectEffect",
                upScale = 1f
            });
            Destroy(gameObject);
        }
    }
}
