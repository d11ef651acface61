/*
 * Shows a bubble of icons over a cutscene character for a set time. Start works out the character
 * name, records when the bubble should end, and asks the game window's bubble set for an icons
 * bubble built from the Icons text. Update finishes the node once that time has passed. Finish and
 * ForceFinish both hide the bubble and drop the reference.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup(nameof(Node.NodeGroupType.Character))]
    public class ShowBubbleIconsNode : ActionNode
    {
        public string CharacterName;
        public Icon[] icons;
        public float Duration;

        /// <summary>
        /// Joins each icon's ToString with single spaces. For example, icons A and B give "A B",
        /// and UIIconsBubble.SetData splits on spaces to get the names back.
        /// </summary>
        public string Icons => string.Join(" ", Array.ConvertAll(
                                                icons, 
                                                new Converter<Icon, string>((Icon e) => { return e.ToString(); })));

        private float _endTime;
        private UIBubble bubble; 

        public override void Start()
        {
            base.Start();

            // Hides a bubble still shown from an earlier run. The reference itself is replaced
            // through the out parameter of ShowBubble below.
            if(bubble)
                bubble.Hide();

            string tmpString = CharacterName;

            // The owning stage may supply a name through the ref argument, but only when
            // CharacterName is empty.
            if(ParentStage != null && ParentStage.ActionOwner != null && string.IsNullOrEmpty(CharacterName))
            {
                ParentStage.ActionOwner.TryRenameCharacterName(ref tmpString);
            }

            var character = MonoSingleton<GameController>.Instance.GetCharacterByName(tmpString, true);
            _endTime = Time.time + Duration;

            UIGameWindow gameWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
            gameWindow.bubbles.ShowBubble<UIIconsBubble>(character, Icons, out bubble);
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
            // Uses a strict comparison, so the node ends on the first Update after Time.time moves
            // past the end time.
            if (_endTime < Time.time)
                Finish();
        }
    }
}
