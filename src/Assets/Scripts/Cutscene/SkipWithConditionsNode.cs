/*
 * Lets a skip node count as done when every listed condition holds. ExpandedAttribute marks a
 * field for expanded display and is applied as [Expanded].
 */
using System.Collections.Generic;

public class ExpandedAttribute : UnityEngine.PropertyAttribute
{
    public bool hideName = false;

    public ExpandedAttribute()
    {
    }

    public ExpandedAttribute(bool hideName)
    {
        this.hideName = hideName;
    }
}

namespace Assets.Scripts.Cutscene
{
    public class SkipWithConditionsNode : SkipNode
    {
        [Expanded]
        public List<ConditionNode> conditions;

        public override bool IsDone()
        {
            return base.IsDone() || IsReady();
        }

        /// <summary>
        /// Updates each condition in list order and stops at the first one that is false, so later
        /// conditions are not updated on that call. An empty list counts as ready.
        /// </summary>
        public bool IsReady()
        {
            for (int i = 0; i < conditions.Count; i++)
            {
                var condition = conditions[i];
                condition.Update();

                if (!condition.GetState())
                    return false;
            }
            return true;
        }
    }
}
