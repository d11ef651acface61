/*
 * Cutscene action that swaps one sprite of a named dialogue object in the character dialogue
 * window. It finishes within the same Start call, so it never waits across frames.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    public class ChangeDialogueSpriteNode : ActionNode
    {
        public string dialogueObjectName;
        public string spriteName;
        public DialogueGameObjectSpriteType spriteType;
        private UICharacterDialogueWindow _dialogueWindow;
        public override void Start()
        {
            base.Start();
            _dialogueWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UICharacterDialogueWindow>("CharacterDialogue");
            _dialogueWindow.ChangeDialogueSprite(dialogueObjectName, spriteType, spriteName);
            Finish();
        }
    }
}
