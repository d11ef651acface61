/*
 * Cutscene action that uses and tracks a configured gift product. This happens once at Start,
 * which then finishes at once, and once on a forced finish.
 */
using System;
using Products;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    public class GiftActionNode : ActionNode
    {
        public BaseProduct gift;

        public override void Start()
        {
            base.Start();
            gift.Use();
            gift.Track(8);
            Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            gift.Use();
            gift.Track(8);
        }
    }
}
