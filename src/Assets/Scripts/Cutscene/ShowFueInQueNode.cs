/*
 * ShowFueNode variant that queues the FUE window instead of opening it. It does so only when
 * checkSave is set and the stage is not yet scheduled. The text panel stays hidden until the
 * window reaches its open animation; the handler then shows the text, loads the stage,
 * unsubscribes itself and marks the stage scheduled.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Fue")]
    public class ShowFueInQueNode : ShowFueNode 
    {
        public bool checkSave;

        public override void ShowFUE()
        {
            // When this check fails nothing is shown, and on a first run _fueWindow stays null, so
            // ShowFueNode.Start finishes at once.
            if (checkSave && !MonoSingleton<GameController>.Instance.FUE.IsFUEScheduled(stageName))
            {
                _fueWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameFUEWindow>("GameFUE");
                _fueWindow.OnCurrentWindowState += OnFueWindowStateChanged;
                _fueWindow.textPanel.gameObject.SetActive(false);
                _fueWindow.OpenWindowInQueue();
            }
        }

        public void OnFueWindowStateChanged(UIBaseWindow.WindowState state)
        {
            if (state == UIBaseWindow.WindowState.OpenAnimation)
            {
                _fueWindow.textPanel.gameObject.SetActive(true);
                _fueWindow.LoadFUE(stageName);
                // Unsubscribing here keeps later opening animations from loading the stage a
                // second time.
                _fueWindow.OnCurrentWindowState -= OnFueWindowStateChanged;
                MonoSingleton<GameController>.Instance.FUE.ScheduleFUE(stageName);
            }
        }
    }
}
