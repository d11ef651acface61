/*
 * Condition comparing whether a named building counts as built against isBuilded. A customizable
 * building counts as built even if IsBuilded is false.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Building")]
    public class BuildingCompliteNode : ConditionNode
    {
        public string buildingName;
        public bool isBuilded = true;

        public override void Update()
        {
            Building building = GameController.Instance.Locations.GetBuildingByName(buildingName);
            // If no building has that name, _state is left unchanged.
            if (building != null)
            {
                _state = (building.IsCustomizable() || building.IsBuilded()) == isBuilded;
            }
        }
    }
}
