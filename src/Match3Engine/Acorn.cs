/*
 * Makes a nut collectible that rides on a sibling Chip component. Awake configures that chip as
 * friable and locked against matching and replacing, copies its id into cId, and registers the
 * acorn in the field cache. OnDestroy removes it from that cache again. When destroyed through
 * DestroyChipFunction, the acorn first offers itself to the session logic's Collect. If a task
 * takes it, the chip is detached and destroyed at once. Otherwise the fallback routine plays the
 * crush animation and sound before detaching it. The matching flag keeps a session-wide counter of
 * busy chips in step while this happens.
 */
using Match3Engine.Core.EventSystem;
using System.Collections;
using UnityEngine;

namespace Match3Engine
{
    public class Acorn : Collectible
    {
        public SpriteRenderer Sr;
        public int LockPower;
        public Chip chip;

        public Sprite[] sprites;

        private bool _matching;
        /// <summary>
        /// The setter does nothing when the value is unchanged, so each increment of
        /// SessionAssistant.main.matching is paired with exactly one decrement. The value is also
        /// mirrored onto chip.matching.
        /// </summary>
        public bool matching
        {
            get
            {
                return _matching;
            }
            set
            {
                if (value == _matching)
                {
                    return;
                }
                _matching = value;
                chip.matching = _matching;
                if (_matching)
                {
                    SessionAssistant.main.matching++;
                }
                else
                {
                    SessionAssistant.main.matching--;
                }
            }
        }
        
        private void Awake()
        {
            // The renderer is searched in children only when none was assigned in the inspector.
            if (!Sr)
            {
                Sr = GetComponentInChildren<SpriteRenderer>();
            }
            // A Chip must sit on the same GameObject, because every later line dereferences it.
            chip = GetComponent<Chip>();
            chip.chipType = "Nut";
            chip.friable = true;
            chip.LockMatch = true;
            chip.LockReplace = true;
            cId = chip.id;
            FieldAssistant.main.CacheItem(this);
        }

        private void OnDestroy()
        {
            // Clearing the flag here balances the session counter if the acorn is destroyed in the
            // middle of a routine.
            matching = false;
            FieldAssistant.main.RemoveCachedItem(this);
        }

        public override Chip GetChip()
        {
            return chip;
        }

        IEnumerator DestroyChipFunction(bool notify)
        {
            // A destroy-locked chip drops its destroing flag and stays on the board without being
            // collected.
            if (chip.LockDestroy)
            {
                chip.destroing = false;
                yield break;
            }

            // The chip counts as matching from this point until it is detached, on both the
            // collect path and the animation path.
            matching = true;

            //发送道具消除事件
            var ld = SessionAssistant.logic;
            CollectItemData data = new CollectItemData();
            data.id = cId;
            data.item = transform;
            data.bornPos = transform.position;
            data.prefabName = "AcornCollectEffect";
            data.upScale = 1.0f;

            // Collect reports whether the item was accepted. On success the acorn leaves without
            // an animation here, because the collect effect named in prefabName is spawned from
            // the born position.
            bool collectSuccess = ld.Collect(data);
            if (collectSuccess)
            {
                matching = false;
                // The slot is read before ParentRemove, so the destroy event receives the slot the
                // chip occupied.
                Slot curslot = chip.parentSlot.slot;
                chip.ParentRemove();
                Match3Engine.Core.EventSystem.EventManager.Notify<Match3Engine.Core.EventSystem.IJellyEventHandler>(n => n.OnChipDestroy(curslot));
                Destroy(gameObject);
            }
            else
            {
                yield return DestroyChipNowRoutine();
            }
        }

        /// <summary>
        /// After 0.1 seconds the chip is released and detached, so the board can react while the
        /// animation is still playing. The GameObject is destroyed only once the animation stops.
        /// </summary>
        IEnumerator DestroyChipNowRoutine()
        {
            var anim = GetComponent<Animation>();
            chip.animations.PlayDestroyAnimation(anim);
            AudioAssistant.Shot("ChipCrush");
            yield return new WaitForSeconds(0.1f);
            matching = false;
            Slot curslot = chip.parentSlot.slot;
            chip.ParentRemove();
            EventManager.Notify<IJellyEventHandler>(n => n.OnChipDestroy(curslot));
            var waitAnim = new WaitWhile(() => anim.isPlaying);
            yield return waitAnim;
            Destroy(gameObject);
        }
    }
}
