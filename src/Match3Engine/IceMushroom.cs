/*
 * Drives a mushroom chip that is collected on its own once it rests on a slot with a collector. A
 * match next to it or an explosion instead encases it in ice. Freeze starts SelfFreezeRoutine,
 * which adds an IceAbility of power 2. Collection stays blocked while _selfFreeze is set, and only
 * DoFocused, through UnFreeze, clears that flag. The chip registers in the field cache in Awake
 * and leaves it in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using Match3Engine.Core.Ability.Interact;
using Core.InputModule.Handlers;
using Match3Engine.Core;

namespace Match3Engine
{
    public class IceMushroom : Chip
    {
        [SerializeField]
        private ParticleSystem _processParticles;

        /// <summary>
        /// _selfFreeze outlasts the freeze routine; _processing covers only the routine's 0.1 s
        /// run. Update checks both flags before collecting.
        /// </summary>
        private bool _selfFreeze;
        private bool _processing;

        private bool _collecting;

        public void Initialize(Match3Level.CellData memento)
        {
        }

        /// <summary>
        /// Ignored while already frozen, collecting or mid-freeze, so repeated hits add only one
        /// ice ability until UnFreeze.
        /// </summary>
        public void Freeze()
        {
            if (!_selfFreeze && !_collecting && !_processing)
            {
                _selfFreeze = !_selfFreeze;
                StartCoroutine(SelfFreezeRoutine());
            }
        }

        public void UnFreeze()
        {
            if (_selfFreeze)
            {
                _selfFreeze = !_selfFreeze;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            _processParticles.Stop();

            FieldAssistant.main.CacheItem(this);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            FieldAssistant.main.RemoveCachedItem(this);
        }

        protected override void DoFocused()
        {
            UnFreeze();
        }

        /// <summary>
        /// Losing focus deliberately does nothing, so the frozen state is left unchanged.
        /// </summary>
        protected override void DoUnocused()
        {
            return;
        }

        protected override bool DoExplode(Explosion type)
        {
            Freeze();
            return true;
        }

        protected override bool DoMatch()
        {
            return base.DoMatch();
        }

        protected override bool DoMatchNear(int nearId)
        {
            Freeze();
            return true;
        }

        protected override void Update()
        {
            base.Update();
            if (LockGravity || null == parentSlot) return;

            // Collection needs play mode, the chip sitting exactly on its parent's position with
            // no swap animation, a collector on the slot, and none of the three flags set.
            if (Application.isPlaying && transform.position == parentSlot.transform.position && !swappingAnim
                && null != parentSlot.slot && null != parentSlot.slot.GetCollector() && !_collecting && !_selfFreeze && !_processing)
            {
                StartCoroutine(Collect());
            }

        }

        private IEnumerator SelfFreezeRoutine()
        {
            _processing = true;

            _processParticles.Play();

            ++SessionAssistant.main.animate;
            ++SessionAssistant.main.matching;

            yield return new WaitForSeconds(0.1f);
            _processParticles.Stop();
            ContentAssistant.main.GetItem("Frost_Boom", transform.position);

            Abilities.IceAbility iceAbility = ContentAssistant.main.GetItem<Abilities.IceAbility>("IceAbility");
            iceAbility.SetPower(2);
            AddAbility(iceAbility, true);

            --SessionAssistant.main.matching;
            --SessionAssistant.main.animate;

            _processing = false;
        }

        private IEnumerator Collect()
        {
            _processParticles.Play();
            matching = true;
            _collecting = true;

            yield return new WaitForSeconds(0.1f);

            LevelLogic logic = SessionAssistant.logic;
            CollectItemData data = new CollectItemData();
            data.id = id;
            data.item = transform;
            data.bornPos = transform.position;
            data.upScale = 1f;
            data.prefabName = "IceMushroomCollectEffect";

            // A refused collection is only logged. The mushroom is still removed and destroyed
            // below.
            bool collecting = logic.Collect(data);
            if (!collecting)
                Debug.LogException(new System.Exception("Not collect ice mushroom!"), this);

            AudioAssistant.Shot("JamBottom");

            matching = false;
            ParentRemove();

            Destroy(gameObject);
        }
    }
}
