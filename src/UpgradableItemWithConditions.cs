/*
 * Pairs an upgrade with its prices and a list of condition nodes.
 */
using System.Collections.Generic;
using Assets.Scripts.Cutscene;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class UpgradableItemWithConditions : ScriptableObject {
    public string cutsceneObjectName;
    public UpgradableItem upgrade;
    public List<Price> prices;
    
    [HideInInspector]
    public List<ConditionNode> conditions = new List<ConditionNode>();
    
    /// <summary>
    /// Updates each condition in order and returns false at the first failing one, so later
    /// conditions are not updated. An empty list counts as ready.
    /// </summary>
    public bool IsReady() {
        for (int i = 0; i < conditions.Count; i++) {
            var condition = conditions[i];
            condition.Update();
            if (!condition.GetState()) {
                return false;
            }
        }

        return true;
    }
    
}
