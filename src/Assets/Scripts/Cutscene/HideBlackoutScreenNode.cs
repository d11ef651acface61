/*
 * Hides the blackout screen of the main game window, then completes once that screen's GameObject
 * is inactive.
 */
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [System.Serializable]
    public class HideBlackoutScreenNode : ActionNode
    {
        private UIBlackoutScreen _blackoutScreen;

        public HideBlackoutScreenNode()
        {
        }

        public override void Start()
        {
            base.Start();
            _blackoutScreen = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI").blackoutScreen;
            _blackoutScreen.Hide();
        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void Update()
        {
            // Checked every frame, so the node keeps running for as long as the screen stays
            // active.
            if (!_blackoutScreen.gameObject.activeSelf)
            {
                Finish();
            }
        }
    }
}
