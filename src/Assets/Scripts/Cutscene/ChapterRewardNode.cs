/*
 * Cutscene action that opens the chapter reward popup for the chapter that owns its quest, and
 * finishes only when that popup closes. GetReward walks from quest to day to chapter. If any link
 * is null it returns without opening the popup, and nothing in this node then calls Finish.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    public class ChapterRewardNode : ActionNode
    {
        Mail _mail;

        public override void Start()
        {
            base.Start();
            GetReward();
        }

        /// <summary>
        /// A forced finish still opens the reward popup, after the base forced finish, so skipping
        /// the cutscene does not skip the reward.
        /// </summary>
        public override void ForceFinish()
        {
            base.ForceFinish();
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

            UIChapterCompletedRewardPopup uiDayCompletedPopup = MonoSingleton<UIMainController>.Instance.GetWindow<UIChapterCompletedRewardPopup>("ChapterCompletedRewardPopup");
            uiDayCompletedPopup.chapter = chapterId;
            uiDayCompletedPopup.OpenPopup(OnCloseMailPopupWindow, false);
        }

        private void OnCloseMailPopupWindow(PopupCallbackParameters obj)
        {
            Finish();
        }
    }
}
