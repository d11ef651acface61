/*
 * Makes a building customizable, shows its default customize skin, then opens the customize window
 * after an optional delay. The node finishes only when that window closes. The close callback
 * starts the parent quest's timer for a timed quest, so setup, window and callback run in that
 * order. ForceFinish repeats the same setup and window opening.
 */
using System;
using Assets.Scripts.Quests;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Building")]
    public class BuildingCustomizeNode : BuildingBaseNode
    {
        public float delay;
        
        public override void Start()
        {
            base.Start();
            Customize();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            Customize();
        }

        void OnCustomizationWindowClosed(PopupCallbackParameters obj)
        {
            StartQuestTimer();
            Finish();
        }

        void Customize()
        {
			var buildingInfo = Building;
			if (buildingInfo != null)
			{
			    buildingInfo.MakeCustomizeable();
				buildingInfo.ChangeCustomizeSkin(GetDefaultCustomizeSkin().Name,
					BuildingTransitionType.MakeCustomizable);
                
			    // A delay of 2 opens the window two seconds later through InvokeHelper; 0 or less
			    // opens it at once.
			    if (delay > 0f)
			    {
			        InvokeHelper.Invoke(StartCustomize, delay);
			    }
			    else
			    {
			        StartCustomize();
			    }
			}
        }

        private void StartCustomize()
        {
            MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI")
                .OpenCustomizeBuildingWindow(Building, OnCustomizationWindowClosed, true);
        }

        void StartQuestTimer()
        {
            // A quest already complete is left as it is and gets no timer.
            if (ParentQuest.Status == Quest.State.Complete)
            {
                return;
            }
			var buildingInfo = Building;
			// Only quests with a positive Duration get a timer, which is tied to this building and
			// shown through the progress skin.
			if (buildingInfo != null && ParentQuest.Duration > 0)
			{
			    ParentQuest.TimedBuilding = BuildingName;
			    ParentQuest.StartTimer();
			    buildingInfo.UpdateGameObjectCurrentSkin(
					BuildingTransitionType.Progress);
			}
        }

    	BuildingSkinOption GetDefaultCustomizeSkin()
    	{
    		return Building.GetDefaultCustomizeSkin();
    	}
    }
}
