/*
 * Condition that is true when the quest system's current chapter id equals ChapterName.
 */
using Assets.Scripts.Quests;

namespace Assets.Scripts.Cutscene
{
    [NodeGroup("Old")]
    internal class CurrentChapterConditionNode : ConditionNode
    {
        public string ChapterName;

        public override void Update()
        {
            _state = ChapterName == QuestSystem.Instance.CurrentChaperId;
        }
    }
}
