/*
 * Base for building nodes. The Building property resolves BuildingName through the game
 * controller's Locations each time it is read, and returns null when Locations is absent.
 * OpenSpeedUpWindow opens the speed-up popup for the parent quest with a callback that does
 * nothing.
 */
using System;
using Assets.Scripts.Cutscene;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Building")]
    public class BuildingBaseNode : ActionNode
    {
        public string BuildingName;

        protected Building Building 
        { 
            get 
            {
                return MonoSingleton<GameController>.Instance.Locations == null ? 
                    null : MonoSingleton<GameController>.Instance.Locations.GetBuildingByName(BuildingName);
            } 
        }

        protected void OpenSpeedUpWindow()
        {
            UISpeedUpPopup window = MonoSingleton<UIMainController>.Instance.GetWindow<UISpeedUpPopup>("SpeedUpPopup");
            window.OpenPopup(x => {}, ParentQuest);
        }
    }
}
