using System.Collections;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// A goal shown on the goal panel: each item flies from where it was collected to the
    /// panel's slot for the goal and counts when it lands.
    /// </summary>
    public class PanelCollectingTask : CollectingTask
    {
        private int _reserved;
        private bool _completeEventInvoke;

        public PanelCollectingTask(int targetId, int need) : base(targetId, need)
        {
        }

        public override bool Complete
        {
            get { return Need <= Collected + _reserved; }
        }

        protected override IEnumerator DoCollectAction(CollectItemData data)
        {
            _reserved++;

            Vector3? target = HUDController.GetCollectPanelSlotPos(TargetId);
            if (target.HasValue)
            {
                yield return Fly(data, target.Value);
            }

            _reserved--;
            Collected += 1;

            if (Need <= Collected && !_completeEventInvoke)
            {
                _completeEventInvoke = true;
                CompleteEventInvoke();
            }
        }

        /// <summary>
        /// The item's flying effect, from where it was collected to the panel.
        /// </summary>
        protected virtual IEnumerator Fly(CollectItemData data, Vector3 target)
        {
            FlyAnimation fly = ContentAssistant.main.GetItem<FlyAnimation>(data.prefabName, data.bornPos);
            fly.transform.localScale = Vector3.one * data.upScale;
            float duration = fly.FlyTo(target, Vector3.one);
            AudioAssistant.Shot("MatchFly", 0.4f);
            yield return new WaitForSeconds(duration);
            Object.Destroy(fly.gameObject);
        }
    }
}
