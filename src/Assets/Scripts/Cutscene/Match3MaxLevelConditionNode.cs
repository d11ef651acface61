/*
 * Works like the match-3 level condition, except the target is the maximum match-3 level from game
 * settings for this type and key. So More passes once the player's level reaches that maximum.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Match3")]
    public class Match3MaxLevelConditionNode : ConditionNode
    {
        public Match3Engine.Match3Type match3Type = Match3Engine.Match3Type.Adventure;
        public string match3Key = String.Empty;
        public CompareType CompareType = CompareType.More;

        public override void Update()
        {
            var levelCount = ResourceManager.GetGameSettings().GetMaxMatch3Level(match3Type, match3Key);

            // Equal requires exactly the maximum, and Less passes while the level is below it. Any
            // other CompareType value leaves _state as it was.
            if (CompareType == CompareType.Equal)
                _state = levelCount == GameController.Instance.GetMatch3Level(match3Key, match3Type);
            else if (CompareType == CompareType.More)
                _state = levelCount <= GameController.Instance.GetMatch3Level(match3Key, match3Type);
            else if (CompareType == CompareType.Less)
                _state = levelCount > GameController.Instance.GetMatch3Level(match3Key, match3Type);
        }
    }
}
