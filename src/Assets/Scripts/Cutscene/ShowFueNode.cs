/*
 * Opens the game FUE window on stage stageName. It then either finishes at once or, with
 * shouldWaitForFinish, waits for the window's OnFUEComplete event. ShowFUE is virtual so
 * subclasses can change how the window is shown, and Start's wait decision reads the _fueWindow
 * that ShowFUE leaves behind.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Fue")]
    public class ShowFueNode : ActionNode
	{
        public string stageName;
        public bool shouldWaitForFinish;
        protected UIGameFUEWindow _fueWindow;

        public override void Start()
        {
            base.Start();
            ShowFUE();
            // Without waiting, or with no window shown, the node finishes at once. Otherwise it
            // finishes when the window raises OnFUEComplete.
            if (!shouldWaitForFinish || _fueWindow == null)
            {
                Finish();
            }
            else
            {
                _fueWindow.OnFUEComplete += Finish;
            }
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            // A forced finish still shows the stage, after the base forced finish.
            ShowFUE();
        }

        public override void Finish()
        {
            base.Finish();
            // Unsubscribes under the same condition Start used to subscribe, so this node's Finish
            // does not fire on later FUE completions.
            if (shouldWaitForFinish && _fueWindow != null)
            {
                _fueWindow.OnFUEComplete -= Finish;
            }
        }

        public virtual void ShowFUE()
        {
            _fueWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameFUEWindow>("GameFUE");
            _fueWindow.OpenWindow();
            _fueWindow.LoadFUE(stageName);
        }
    }
}
