/*
 * Action that unlocks an animal area in the journal, refreshes the game window's match-3 button
 * and opens the area reward popup. After Start, the node stays running until the popup's close
 * callback calls Finish.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    public class UnlockAnimalAreaJournalNode : ActionNode
    {
        public string areaId;
        public int rewardValue;
        public SoftCurrencyType currencyType;

        private UIAreaRewardPopup areaRewardPopup;

        public override void Start()
        {
            base.Start();

            UnlockAnimalAreaJournal();
            ShowPopup();
        }

        public override void ForceFinish()
        {
            // Force-finishing still performs the unlock and shows the popup, after the base finish
            // has run.
            base.ForceFinish();

            UnlockAnimalAreaJournal();
            ShowPopup();
        }

        void UnlockAnimalAreaJournal()
        {
            GameController.Instance.Journal.UnlockAnimalArea(areaId);
            UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").UpdateMatch3Button();
        }

        /// <summary>
        /// This is passed to the popup as its close callback, and it is what completes the node
        /// after Start.
        /// </summary>
        void OnCloseUnlockPopup(PopupCallbackParameters parameters)
        {
            Finish();
        }

        void ShowPopup()
        {
            areaRewardPopup = UIMainController.Instance.GetWindow<UIAreaRewardPopup>("AreaRewardPopup");
            // The reward itself is credited by the popup when it closes, not here.
            areaRewardPopup.SetData(areaId, rewardValue, currencyType);
            areaRewardPopup.OpenPopup(OnCloseUnlockPopup, false);
        }
    }
}
