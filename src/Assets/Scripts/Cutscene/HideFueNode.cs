/*
 * Cutscene action that unloads the FUE stage named stageName from the game FUE window. It does so
 * at Start, finishing at once, and again after a forced finish.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Fue")]
    public class HideFueNode : ActionNode
    {
        public string stageName;

        private UIGameFUEWindow _fueWindow;

        public override void Start()
        {
            base.Start();
            HideFUE();
            Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            HideFUE();
        }

        public void HideFUE()
        {
            _fueWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameFUEWindow>("GameFUE");
            _fueWindow.UnloadFUE(stageName);
        }
    }
}
