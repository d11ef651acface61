/*
 * Shows one line in the character dialogue window. Start opens the cutscene from the game window
 * if the dialogue window is hidden, and shows the dialogue panel if it is not shown. It then
 * passes the name, text and name position to the window. Update finishes the node once the
 * dialogue text animation stops playing.
 */
using System;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup(nameof(Node.NodeGroupType.Character))]
    public class ShowTextNode : ActionNode
    {
        public string CharacterName;
        public string Text;
        public string DialogueId;
        public DialogueNamePosition NamePosition;
        private UICharacterDialogueWindow _dialogueWindow;

        public override void Start()
        {
            base.Start();
            _dialogueWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UICharacterDialogueWindow>("CharacterDialogue");

            if (!IsDialogueWindowOpened())
                MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI").OpenCutScene();


            // Checked after the cutscene is opened, so the panel is shown in the window that was
            // just opened.
            if (!IsDialoguePanelShown())
                _dialogueWindow.ShowDialoguePanel();

            _dialogueWindow.ShowDialogText(CharacterName, Text, NamePosition);

        }

        public override void Update()
        {
            // If the animation is not playing by the first Update, the node finishes immediately.
            if (!_dialogueWindow.dialogueAnimation.IsAnimationPlaying())
                Finish();
        }

        private bool IsDialogueWindowOpened()
        {
            return _dialogueWindow.IsWindowVisible();
        }

        private bool IsDialoguePanelShown()
        {
            return _dialogueWindow.IsDialoguePanelShown;
        }
    }
}
