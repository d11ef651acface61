using System.Collections.Generic;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
    public class FUEItem : Node
    {
        public string key;
        public bool shouldRepeat;
        public List<FUELevel> steps = new List<FUELevel>();

        public FUEMechanic GetMechanic(Match3Type match3Type, string match3TypeKey)
        {
            // The first step whose condition matches both the type and the key wins, so the order
            // of steps matters. A null key matches an empty one, as in LevelCondition.IsEqual.
            var step = steps.Find(x => x.condition.match3Type == match3Type && 
                                   (x.condition.match3TypeKey ?? string.Empty) == (match3TypeKey ?? string.Empty));
            return step != null ? step.mechanic : null;
        }
    }
    
    [CreateAssetMenu(menuName = "FUE/Create mechanic")]
    public class FUEMechanic : ScriptableObject
    {
        /// <summary>
        /// The list is hidden from the inspector but is still serialized with the asset.
        /// </summary>
        [HideInInspector]
        public List<FUEAction> actions = new List<FUEAction>();
    }
}
