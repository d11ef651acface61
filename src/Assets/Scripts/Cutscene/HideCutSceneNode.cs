using System;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

namespace Assets.Scripts.Cutscene
{
    [System.Serializable]
    [NodeGroup("CutScene")]
    public class HideCutSceneNode : ActionNode
    {
        private UICharacterDialogueWindow _dialogueWindow;

        public HideCutSceneNode()
        {
        }

        public override void Start()
        {
            base.Start();
            HideCutScene();
        }

        public override void Finish()
        {
            ShowGameUIDefaultPanel();
            base.Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            HideCutScene();
            ShowGameUIDefaultPanel();
        }

        public override void Update()
        {
            if (_dialogueWindow.CurrentState == UIBaseWindow.WindowState.Closed)
            {
                Finish();
            }
        }

        private void HideCutScene()
        {
            _dialogueWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UICharacterDialogueWindow>("CharacterDialogue");
            _dialogueWindow.DialogueBubble.Hide();
            _dialogueWindow.HideCutScene();
            var camera = CameraController.Instance;
            camera.ResetTargetTransform();
            camera.IsFreezed = false;
        }

        private void ShowGameUIDefaultPanel()
        {
            MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI")
                .ShowDefaultPanel();
        }
    }
}
