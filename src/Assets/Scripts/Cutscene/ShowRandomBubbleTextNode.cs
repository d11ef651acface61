/*
 * Shows one phrase, chosen at random from TextKeys, in a speech bubble over a character for a set
 * time. Start resolves the character name, picks a key, localizes it from "Phrases", substitutes
 * %name% placeholders, and requests a dialogue bubble. Update finishes after Duration, and both
 * finish paths hide and clear the bubble.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup(nameof(Node.NodeGroupType.Character))]
    public class ShowRandomBubbleTextNode : ActionNode
    {
        public string CharacterName;
        public string[] TextKeys;
        public float Duration;

        private float _endTime;
        private UIBubble bubble; 

        public override void Start()
        {
            base.Start();

            string tmpString = CharacterName;

            if(ParentStage != null && ParentStage.ActionOwner != null && string.IsNullOrEmpty(CharacterName))
            {
                ParentStage.ActionOwner.TryRenameCharacterName(ref tmpString);
            }

            var character = MonoSingleton<GameController>.Instance.GetCharacterByName(tmpString, true);
            _endTime = Time.time + Duration;
            // The int overload of Random.Range excludes the maximum. With three keys the index is
            // 0, 1 or 2, so TextKeys needs at least one entry.
            string key = TextKeys[UnityEngine.Random.Range(0, TextKeys.Length)];
            var text = Language.Get(key, "Phrases");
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
