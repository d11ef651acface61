/*
 * Cutscene action that starts an animation on a named dialogue object. It finishes on the first
 * Update in which the dialogue window reports that object is no longer animating.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Character")]
    public class DialogueAnimationNode : ActionNode
    {
        public string dialogueObjectName;
        public DialogueObjectActionType type;
        public string actionValue;
        private UICharacterDialogueWindow _dialogueWindow;

        public override void Start()
        {
            base.Start();
            _dialogueWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UICharacterDialogueWindow>("CharacterDialogue");
            _dialogueWindow.PlayDialogueAnimation(dialogueObjectName, type, actionValue);
        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void Update()
        {
            // IsAnimationPlaying returns false for a name with no dialogue object, which also ends
            // the node.
            if (!_dialogueWindow.IsAnimationPlaying(dialogueObjectName))
            {
                Finish();
            }
        }
    }
}
