/*
 * Cutscene action that opens the day reward popup for the quest's day and chapter, and finishes
 * when that popup closes. GetReward walks from quest to day to chapter. If any link is null no
 * popup opens, and this node never reaches Finish by itself.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    public class DailyRewardNode : ActionNode
    {
        Mail _mail;

        public override void Start()
        {
            base.Start();
            GetReward();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            // The popup is still opened on a forced finish, after the base forced finish, so the
            // day's reward is granted even when skipped.
            GetReward();
        }

        private void GetReward()
        {   
            if (ParentQuest == null)
                return;

            if (ParentQuest.ParentDay == null)
                return;

            if (ParentQuest.ParentDay.ParentChapter == null)
                return;

            string chapterId = ParentQuest.ParentDay.ParentChapter.Id;
            // The chapter id and day id together select the reward pack the popup loads.
            int day = ParentQuest.ParentDay.Id;

            UIDayCompletedRewardPopup uiDayCompletedPopup = MonoSingleton<UIMainController>.Instance.GetWindow<UIDayCompletedRewardPopup>("DayCompletedRewardPopup");
            uiDayCompletedPopup.chapter = chapterId;
            uiDayCompletedPopup.day = day;
            uiDayCompletedPopup.OpenPopup(OnCloseMailPopupWindow, false);
        }

        private void OnCloseMailPopupWindow(PopupCallbackParameters obj)
        {
            Finish();
        }
    }
}
