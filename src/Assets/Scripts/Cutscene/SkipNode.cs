/*
 * A timed node that ends after Duration seconds, then finishes every listed skip node that has not
 * completed yet.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    public class SkipNode : ActionNode
    {
        /// <summary>
        /// Any negative value turns the timer off, because IsDone then returns false; in that case
        /// only a subclass override of IsDone can end the node.
        /// </summary>
        [Tooltip("-1 - Skip only by conditions;")]
        public float Duration;
        public List<ActionNode> skipNodes;
        protected float _endTime;

        public SkipNode()
        {
        }

        public override void Start()
        {
            DoNotWaitForFinish = true;
            base.Start();
            _endTime = Time.time + Duration;
        }

        public override void Finish()
        {
            base.Finish();
            foreach (var node in skipNodes)
            {
                if (!node.IsCompleted())
                {
                    node.Finish();
                }
            }
        }

        public override void Update()
        {
            if (IsDone())
            {
                Finish();
            }
        }

        public virtual bool IsDone()
        {
            return Duration >= 0 && _endTime < Time.time;
        }
    }
}
