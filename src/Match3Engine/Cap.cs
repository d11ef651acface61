using System.Collections;
using Match3Engine.Core.EventSystem;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// A bottle cap dropped into the level as a collectible. It falls like a chip but is neither
    /// swapped nor matched; a match beside it or a blast picks it up for its goal.
    /// </summary>
    public class Cap : ChipBehaviour
    {
        private Chip _chip;

        void Awake()
        {
            _chip = GetComponent<Chip>();
            _chip.chipType = "Cap";
            _chip.LockMatch = true;
            _chip.LockSwap = true;
            _chip.LockReplace = true;
            _chip.friable = true;
            FieldAssistant.main.CacheItem(this);
        }

        void OnDestroy()
        {
            if (FieldAssistant.main)
            {
                FieldAssistant.main.RemoveCachedItem(this);
            }
        }

        public override Chip GetChip()
        {
            return _chip;
        }

        IEnumerator DestroyChipFunction(bool notify)
        {
            SessionAssistant.main.matching++;
            Slot slot = _chip.parentSlot ? _chip.parentSlot.slot : null;

            bool collected = SessionAssistant.logic.Collect(new CollectItemData
            {
                id = _chip.id,
                item = transform,
                bornPos = transform.position,
                prefabName = "CapCollectEffect",
                upScale = 1f
            });
            if (!collected)
            {
                _chip.animations.PlayDestroyAnimation(_chip.animController);
                AudioAssistant.Shot("ChipCrush");
            }

            yield return new WaitForSeconds(0.1f);

            SessionAssistant.main.matching--;
            _chip.ParentRemove();
            if (notify && slot)
            {
                EventManager.Notify<IJellyEventHandler>(n => n.OnChipDestroy(slot));
            }
            Destroy(gameObject);
        }
    }
}
