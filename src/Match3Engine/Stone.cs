/*
 * A block that caches itself with FieldAssistant while alive and spawns a pooled crush effect
 * before the base crush logic runs. It takes any click or swap aimed at its cell itself, so Slot's
 * chain stops there and never reaches the chip.
 */
using Core.InputModule.Handlers;
using Match3Engine.ObjectPool;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// A rock in a cell, broken by a match beside it or a blast; it counts for the stone goal.
    /// </summary>
    public class Stone : Block
    {
        protected override int CollectId
        {
            get { return 28; }
        }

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

        public override void TryCrush()
        {
            // The effect is skipped for a stone at level 0 or whose eventCountBorn equals the
            // current event count; base.TryCrush runs in either case.
            if (0 < level && eventCountBorn != SessionAssistant.EventCount)
            {
                SessionAssistant.main.Pool.Pop("StoneCrush", new AutoPushParticleEffect.Memento { position = transform.position, rotation = Quaternion.identity });
            }
            base.TryCrush();
        }

        public override bool OnClick(IHandlerVisitor visitor)
        {
            visitor.OnClick(this);
            return true;
        }

        public override bool OnSwap(IHandlerVisitor visitor, Side swapSide)
        {
            visitor.OnSwap(this, swapSide);
            return true;
        }
    }
}
