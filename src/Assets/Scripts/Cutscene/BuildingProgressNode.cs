/*
 * Progresses a building to ProgressSkin through Locations and finishes at once; for repair skins
 * it also reports a product-movement analytics event.
 */
using System;
using BuildingSettingsSpace;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Building")]
    public class BuildingProgressNode : BuildingBaseNode
    {
        public string ProgressSkin;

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
            MonoSingleton<GameController>.Instance.Locations.ProgressBuilding ( BuildingName, ProgressSkin );
		    // Only skins whose name contains "repaired" are reported. The matching step in the
		    // building settings supplies the backoffice id, and a missing building entry or step
		    // sends nothing.
		    if (ProgressSkin.Contains("repaired"))
		    {
		        var buildingData = MonoSingleton<GameController>.Instance.Locations.settings.building.Find(x => x.name == BuildingName);
		        if (buildingData != null)
		        {
		            var  step = buildingData.steps.Find(x => x.name == ProgressSkin);
		            if (step != null)
		            {
		                MonoSingleton<BraredexBackofficeAnalyticsController>.Instance.ProductMovements(step.backofficeId, BuildingName, 4, 6, 1, 0, string.Empty, "Location", false, string.Empty);
		            }
		        }
		    }
		}
    }
}
