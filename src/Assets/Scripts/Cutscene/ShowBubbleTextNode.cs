/*
 * Shows a localized phrase in a speech bubble over a character for a set time. Start looks up
 * TextKey in the "Phrases" table. It ends at once if no text comes back. Otherwise it replaces
 * %name% placeholders with stored user input and asks the game window for a dialogue bubble.
 * Update finishes after Duration, and both finish paths hide and drop the bubble.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup(nameof(Node.NodeGroupType.Character))]
    public class ShowBubbleTextNode : ActionNode
    {
        public string CharacterName;
        public string TextKey;
        public float Duration;

        private float _endTime;
        private UIBubble bubble; 

        public override void Start()
        {
            base.Start();

            if(bubble)
            {
                bubble.Hide();
                bubble = null;
            }

            // Set before the text lookup, so the end time is fixed even when the node finishes
            // early below.
            _endTime = Time.time + Duration;

            string tmpString = CharacterName;

            if(ParentStage != null && ParentStage.ActionOwner != null && string.IsNullOrEmpty(CharacterName))
            {
                ParentStage.ActionOwner.TryRenameCharacterName(ref tmpString);
            }

            var character = MonoSingleton<GameController>.Instance.GetCharacterByName(tmpString, true);

            var text = Language.Get(TextKey, "Phrases");

            // A missing or empty phrase ends the node without showing any bubble.
            if (string.IsNullOrEmpty(text))
            {
                Finish();
                return;
            }

            // For example, "Hi %Name%" has %Name% replaced by the value GetUserInput returns for
            // "Name".
            text = TextUtils.ReplaceDialogueTextByUserInput(text);

            UIGameWindow gameWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
            gameWindow.bubbles.ShowBubble<UIDialogueBubble>(character, text, out bubble);
        }

        public override void Finish()
        {
            base.Finish();

            if (bubble)
            {
                bubble.Hide();
                bubble = null;
            }
        }

        public override void ForceFinish()
        {
            base.ForceFinish();

            if(bubble)
            {
                bubble.Hide();
                bubble = null;
            }
        }
        
        public override void Update()
        {
            if (_endTime < Time.time)
                Finish();
        }
    }
}
