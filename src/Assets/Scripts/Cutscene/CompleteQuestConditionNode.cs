/*
 * Condition comparing whether a named quest has status Complete against isComplete. A quest that
 * can't be found makes the condition false.
 */
using System;
using Assets.Scripts.Cutscene;
using Assets.Scripts.Quests;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Quest")]
    public class CompleteQuestConditionNode : ConditionNode
    {
        public string QuestName;
        public bool isComplete;

        public override void Update()
        {
            Quest quest = QuestSystem.Instance.GetQuestByName(QuestName);
            if (quest == null)
            {
                _state = false;
                return;
            }

            // The four branches below amount to _state = compPhase == isComplete. For example,
            // isComplete false with an incomplete quest gives true, and any mismatch gives false.
            bool compPhase = quest.Status == Quest.State.Complete;

            if (isComplete && compPhase == true)
            {
                _state = true;
                return;
            }
            
            if (isComplete && compPhase == false)
            {
                _state = false;
                return;
            }

            if (!isComplete && compPhase == true)
            {
                _state = false;
                return;
            }
            
            if (!isComplete && compPhase == false)
            {
                _state = true;
                return;
            }
        }
    }
}
