/*
 * Asks Locations to progress the named building to its last skin, either in Start, which finishes
 * at once, or in ForceFinish.
 */
using System;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Building")]
    public class BuildingProgressLastSkinNode : BuildingBaseNode
    {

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

		void StepProgress()
		{
            MonoSingleton<GameController>.Instance.Locations.ProgressLastSkinBuilding(BuildingName);
		}
    }
}
