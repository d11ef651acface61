/*
 * Completes a building's timed build and refreshes its GameObject to the current skin with a
 * progress transition, either in Start, which finishes at once, or in ForceFinish; a missing
 * building is ignored.
 */
using System;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Building")]
    public class BuildingFinishNode : BuildingBaseNode
    {
        
        public string ProgressSkin;

        public override void Start()
        {
            base.Start();
            FinishTimedBuild();
            Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            FinishTimedBuild();
        }

        void FinishTimedBuild()
        {
			var building = Building;
			if ( building != null )
			{
			    building.FinishTimedBuild();
			    building.UpdateGameObjectCurrentSkin (				
					BuildingTransitionType.Progress);
			}
        }
    }
}
