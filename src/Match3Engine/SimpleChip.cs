using System.Collections;
using Match3Engine.Core.EventSystem;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// A plain coloured chip. When cleared it is handed to the level logic, so it flies to a goal
    /// that wants its colour; otherwise it is crushed in place.
    /// </summary>
    public class SimpleChip : Collectible
    {
        Chip _chip;
        bool _matching;

        /// <summary>
        /// Colours are 0 to 5, and 10 for the water drop.
        /// </summary>
        public static bool IsColor(int id)
        {
            return (0 <= id && id <= 5) || id == 10;
        }

        bool Matching
        {
            set
            {
                if (value == _matching)
                {
                    return;
                }
                _matching = value;
                _chip.matching = value;
                if (value)
                {
                    SessionAssistant.main.matching++;
                }
                else
                {
                    SessionAssistant.main.matching--;
                }
            }
        }

        void Awake()
        {
            _chip = GetComponent<Chip>();
            _chip.chipType = "SimpleChip";
            cId = _chip.id;
            name = "SimpleChip_" + cId;
            FieldAssistant.main.CacheItem(this);
        }

        void OnDestroy()
        {
            if (_matching && SessionAssistant.main)
            {
                Matching = false;
            }
            if (FieldAssistant.main)
            {
                FieldAssistant.main.RemoveCachedItem(this);
            }
        }

        public override Chip GetChip()
        {
            return _chip;
        }

        /// <summary>
        /// Without notify the chip just goes: it counts for no goal and the cell does not feel it.
        /// </summary>
        IEnumerator DestroyChipFunction(bool notify)
        {
            if (_chip.LockDestroy)
            {
                _chip.destroing = false;
                yield break;
            }

            Matching = true;
            Slot slot = _chip.parentSlot ? _chip.parentSlot.slot : null;

            bool collected = notify && SessionAssistant.logic.Collect(new CollectItemData
            {
                id = cId,
                item = transform,
                bornPos = transform.position,
                prefabName = "ChipCollectEffect",
                upScale = 1f
            });

            if (!collected)
            {
                _chip.animations.PlayDestroyAnimation(_chip.animController);
            }

            yield return new WaitForSeconds(0.1f);

            Matching = false;
            _chip.ParentRemove();
            ChipSet.OnDestroy(cId);
            if (notify && slot)
            {
                EventManager.Notify<IJellyEventHandler>(n => n.OnChipDestroy(slot));
            }

            if (!collected)
            {
                yield return new WaitWhile(() => _chip.animController && _chip.animController.isPlaying);
            }
            Destroy(gameObject);
        }
    }
}
