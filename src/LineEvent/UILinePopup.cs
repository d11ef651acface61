/*
 * Popup for the line event that, after the base start-level handling, starts match-3 by calling
 * the game UI's start button handler directly.
 */
using UI;
using UnityEngine;

namespace LineEvent
{
    public class UILinePopup : UISpecialEventPopup
    {
        public override void OnStartLevel()
        {
            base.OnStartLevel();

            var windowGameUI = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>(WindowsID.GameUI);
            windowGameUI.OnStartMatch3ButtonClick();
        }
    }
}
