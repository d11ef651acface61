/*
 * Implements a collectible on a chip that is removed only by being collected. Once the chip rests
 * in a slot that has a collector, it asks the level logic to collect it and then destroys itself.
 * While a collection is pending, it holds the session's matching counter.
 */
using System.Collections;
using UnityEngine;

namespace Match3Engine
{
    public class Juice : Collectible
    {
        public SpriteRenderer Sr;
        public Sprite[] sprites;
        Chip chip;
        bool _matching;
        private bool _doubleCollectBlock;

        /// <summary>
        /// Mirrors the flag onto the chip and adjusts the session counter only when the value
        /// actually changes, so repeated sets stay balanced.
        /// </summary>
        public bool matching
        {
            get { return _matching; }
            set
            {
                if (value == _matching) return;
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

        void Awake()
        {
            if (!Sr) Sr = GetComponentInChildren<SpriteRenderer>();
            chip = GetComponent<Chip>();
            // Locks destruction, matching and replacement, so the chip can leave the board only
            // through CollectChipFunction.
            chip.LockDestroy = true;
            chip.LockMatch = true;
            chip.LockReplace = true;
            chip.chipType = "Juice";
            chip.bonus = Chip.BonusType.Bonus;
            cId = chip.id;

            FieldAssistant.main.CacheItem(this);
        }

        void OnDestroy()
        {
            matching = false;
            FieldAssistant.main.RemoveCachedItem(this);
        }

        void Update()
        {
            // Starts a collection only when the chip sits exactly on its slot's position, is not
            // animating a swap, its slot has a collector, gravity is allowed and no collection has
            // begun yet.
            if (!chip.LockGravity && chip.parentSlot && chip.transform.position == chip.parentSlot.transform.position &&
                 !chip.swappingAnim && chip.parentSlot.slot &&
                chip.parentSlot.slot.GetCollector() && SessionAssistant.main.CanIGravity() && !_doubleCollectBlock)
            {
                StartCoroutine(CollectChipFunction());
            }
        }

        public override Chip GetChip()
        {
            return chip;
        }

        public void DestroyChipFunction(bool notify)
        {
            chip.destroing = false;
        }

        IEnumerator CollectChipFunction()
        {
            matching = true;
            // Flips from false to true on the first run and is not reset here, so Update never
            // starts a second collection, even after a failure.
            _doubleCollectBlock = !_doubleCollectBlock;
            yield return new WaitForSeconds(.1f);
            LevelLogic logic = SessionAssistant.logic;
            // Waits 0.1 s before collecting, then either destroys the juice on success or just
            // releases matching on failure.
            if (
               logic.Collect(new CollectItemData
               {
                   id = cId,
                   item = transform,
                   bornPos = transform.position,
                   upScale = 1,
                   prefabName = "MushroomCollectEffect"

               }))
            {
                AudioAssistant.Shot("JamBottom");
                matching = false;
                chip.ParentRemove();
                Destroy(gameObject);
            }
            else
            {
                Debug.Log("<color=red>Error - Not Collect Juice!</color>");
                matching = false;
            }
        }
    }
}
