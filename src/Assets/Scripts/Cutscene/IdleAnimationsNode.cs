/*
 * Adds and removes named action stages on a character's AI, then finishes within Start itself.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Cutscene
{
    [System.Serializable]
    [NodeGroup("Character")]
    public class IdleAnimationsNode : ActionNode
    {
        public string Character;
        private float _endTime;

        public List<string> ToAdd = new List<string>();
        public List<string> ToRemove = new List<string>();

        public IdleAnimationsNode()
        {
        }

        public override void Start()
        {
            base.Start();
            // Flags the node as one the sequence need not wait on; it also completes at the end of
            // this same call.
            DoNotWaitForFinish = true;
            var mainCharacterAi = MonoSingleton<GameController>.Instance.GetCharacterByName(Character).CharacterAI;
            foreach (var toAdd in ToAdd)
            {
                mainCharacterAi.AddActionStage(toAdd);
            }

            foreach (var toRemove in ToRemove)
            {
                mainCharacterAi.RemoveActionsStage(toRemove);
            }
            Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            // Rerunning Start on a forced finish applies the same stage changes, so a skipped
            // cutscene leaves the AI as a played one would.
            Start();
        }
    }
}
