/*
 * Condition comparing the match-3 level returned for match3Key and match3Type against LevelCount,
 * using CompareType.
 */
using System;
using UnityEngine;
using Match3Engine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Match3")]
    public class Match3LevelConditionNode : ConditionNode
    {
        public int LevelCount;
        public Match3Engine.Match3Type match3Type = Match3Type.Adventure;
        public string match3Key = String.Empty;
        public CompareType CompareType = CompareType.More;

        public override void Update()
        {
            // More passes when the level is at least LevelCount, and Less passes when it is below.
            // With LevelCount 10, More passes at level 10 and Less passes at level 9. Any other
            // CompareType leaves _state unchanged.
            if (CompareType == CompareType.Equal)
                _state = LevelCount == GameController.Instance.GetMatch3Level(match3Key, match3Type);
            else if (CompareType == CompareType.More)
                _state = LevelCount <= GameController.Instance.GetMatch3Level(match3Key, match3Type);
            else if (CompareType == CompareType.Less)
                _state = LevelCount > GameController.Instance.GetMatch3Level(match3Key, match3Type);
        }
    }
}
