/*
 * Condition that caches the training item with the matching key on Update. GetState then answers
 * whether that cached item's cutscene state equals cutsceneState.
 */
using System;
using Training;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Training")]
    public class TrainingCutsceneConditionNode : ConditionNode
    {
        public string trainingItemKey;
        public CutsceneState cutsceneState;

        [NonSerialized]
        public TrainingItem trainingItem;

        public override void Update()
        {
            base.Update();

            // GetState reads only this cached item, so it returns false until Update has run and
            // found a match.
            this.trainingItem = TrainingController.Instance.trainingItems.Find(x => x.key == trainingItemKey);
        }

        public override bool GetState()
        {
            return this.trainingItem != null && this.trainingItem.cutsceneState == this.cutsceneState;
        }
    }
}
