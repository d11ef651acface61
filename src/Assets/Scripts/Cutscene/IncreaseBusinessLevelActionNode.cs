/*
 * Raises the named business item's level by Level and refreshes its building skin, either in
 * Start, which finishes at once, or in ForceFinish.
 */
using System;
using Business;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Building")]
    public class IncreaseBusinessLevelActionNode : ActionNode
    {
        public string BusinessName;

        public int Level;

        public override void Start()
        {
            base.Start();
            IncreaseBusinessLevel();
            Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            IncreaseBusinessLevel();
        }

        private void IncreaseBusinessLevel()
        {
            BusinessItem _item = MonoSingleton<GameController>.Instance.BuildManager.GetItemWithName(BusinessName);
            if (_item != null)
            {
                // Level is added, not assigned: level 2 with Level 1 becomes 3, and a negative
                // Level lowers it.
                _item.level = _item.level + Level;
                _item.businessBuilding.UpdateSkin();
            }
        }
    }
}
