/*
 * Moves the named building to the given craft stage through Locations.ProgressCraftStage, either
 * in Start, which then finishes at once, or in ForceFinish.
 */
using System;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Building")]
    public class BuildingCraftStageNode : BuildingBaseNode
    {
        public string CraftStage;

        public override void Start()
        {
            base.Start();
            StepProgress();
            Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            StepProgress();
        }

        private void StepProgress()
        {
            MonoSingleton<GameController>.Instance.Locations.ProgressCraftStage(BuildingName,
                CraftStage);
        }
    }
}
