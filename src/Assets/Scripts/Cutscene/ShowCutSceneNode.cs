/*
 * Starts the cutscene view and waits for it to end. Start caches the character dialogue window and
 * opens the cutscene from the game window only if the dialogue window is not visible yet. Update
 * finishes the node once the dialogue window reports the INACTIVE runner state.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup(nameof(Node.NodeGroupType.CutScene))]
    public class ShowCutSceneNode : ActionNode
    {
        private UICharacterDialogueWindow _dialogueWindow;

        public override void Start()
        {
            base.Start();

            _dialogueWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UICharacterDialogueWindow>("CharacterDialogue");

            if (!IsDialogueWindowOpened())
                MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI").OpenCutScene();
        }

        public override void Update()
        {
            // Checked on every frame. If the state is already INACTIVE at the first Update, the
            // node finishes right away.
            if (_dialogueWindow.CurrentState == CutsceneRunner.INACTIVE)
            {
                Finish();
                return;
            }
        }

        private bool IsDialogueWindowOpened()
        {
            return _dialogueWindow.IsWindowVisible();
        }

        private void OnDialogueWindowCallback(PopupCallbackParameters obj)
        {

        }
    }
}
