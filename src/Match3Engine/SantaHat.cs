/*
 * Runs a collectible hat chip that is registered in the field cache and announced to
 * IChipEventHandler listeners on creation and destruction. When the base class calls DoCollect,
 * CollectHat holds the matching counter raised for 0.1 s, passes the hat to the level logic, plays
 * a sound and then removes and destroys the chip.
 */
using UnityEngine;
using System.Collections;
using Match3Engine.Core.EventSystem;
using Core.InputModule.Handlers;

namespace Match3Engine
{
    public class SantaHat : CollectibleChip
    {
        protected override void Awake()
        {
            base.Awake();

            FieldAssistant.main.CacheItem(this);
            EventManager.Notify<IChipEventHandler>(n => n.OnCreated(this));
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            FieldAssistant.main.RemoveCachedItem(this);
            EventManager.Notify<IChipEventHandler>(n => n.OnDestroyed(this));
        }

        /// <summary>
        /// Cell data is accepted but not used.
        /// </summary>
        public void Initialize(Match3Level.CellData data)
        {
            return;
        }

        /// <summary>
        /// Returning false means explosions do not affect the hat.
        /// </summary>
        protected override bool DoExplode(Core.Ability.Interact.Explosion type)
        {
            return false;
        }

        protected override void DoCollect()
        {
            StartCoroutine(CollectHat());
        }

        private IEnumerator CollectHat()
        {
            ++SessionAssistant.main.matching;

            yield return new WaitForSeconds(0.1f);

            LevelLogic logic = SessionAssistant.logic;
            CollectItemData data = new CollectItemData();
            data.id = id;
            data.item = transform;
            data.bornPos = transform.position;
            data.prefabName = "SantaHatCollectEffect";
            data.upScale = 1f;

            logic.Collect(data);

            --SessionAssistant.main.matching;

            AudioAssistant.Shot("JamBottom");

            ParentRemove();
            Destroy(gameObject);
        }
    }
}
