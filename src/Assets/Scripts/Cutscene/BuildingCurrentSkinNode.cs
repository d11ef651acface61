/*
 * Condition that is true when the named building's current skin equals buildingCurrentSkin.
 */
using System;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Building")]
    public class BuildingCurrentSkinNode : ConditionNode
    {
        public string buildingName;
        public string buildingCurrentSkin;

        public override void Update()
        {
            Building building = GameController.Instance.Locations.GetBuildingByName(buildingName);

            // A missing building forces the state to false instead of keeping the previous result.
            if (building == null)
            {
                _state = false;
                return;
            }
            
            _state = building.CurrentSkin == buildingCurrentSkin;
        }
    }
}
