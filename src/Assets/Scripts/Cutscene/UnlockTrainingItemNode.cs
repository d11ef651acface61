/*
 * Action that unlocks a training item by key through the training controller. It finishes
 * immediately when started, and force-finishing unlocks the item too.
 */
using System;
using Training;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Training")]
    public class UnlockTrainingItemNode : ActionNode
    {
        public string trainingItemKey;
        
        public UnlockTrainingItemNode()
        {
        }

        public override void Start()
        {
            base.Start();

            UnlockTrainingItem();

            base.Finish();
        }

        public override void ForceFinish()
        {
            // Here the base finish runs before the unlock, which is the reverse of the order in
            // Start.
            base.ForceFinish();

            UnlockTrainingItem();
        }

        public void UnlockTrainingItem()
        {
            TrainingController.Instance.UnlockTrainingItem(trainingItemKey);
        }
    }
}
