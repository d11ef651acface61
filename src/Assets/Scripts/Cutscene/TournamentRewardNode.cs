/*
 * Runs the end-of-tournament reward flow. Start opens the result popup with the tournament's type,
 * scores and position. Closing that popup opens the reward popup filled with the tournament's
 * reward pack. Closing the reward popup finishes the node. ForceFinish skips the result popup and
 * goes straight to the reward popup. SetTournament must be called before Start, because both paths
 * read m_TournamentPart.
 */
using Products;
using System;
using Tournaments;
using Tournaments.UI;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup(nameof(Node.NodeGroupType.Tournaments))]
    public class TournamentRewardNode : ActionNode
    {
        protected TournamentPart m_TournamentPart;

        public void SetTournament(TournamentPart tournament)
        {
            m_TournamentPart = tournament;
        }

        public override void Start()
        {
            base.Start();
            ShowResult();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            GetReward();
        }

        public void ShowResult()
        {
            UITournamentResultPopup tournamentResultPopup = MonoSingleton<UIMainController>.Instance.GetWindow<UITournamentResultPopup>("TournamentResultPopup");
            tournamentResultPopup.SetData(m_TournamentPart.type, m_TournamentPart.Scores, m_TournamentPart.Position);
            // The callback ignores the popup result, so any close of the result popup moves on to
            // the reward.
            tournamentResultPopup.OpenPopup(callback: (PopupCallbackParameters obj) => 
            { 
                GetReward(); 
                return; 
            }, false);
        }

        private void GetReward()
        {
            UIRewardPopup rewardPopup = MonoSingleton<UIMainController>.Instance.GetWindow<UIRewardPopup>("RewardPopup");
            rewardPopup.GiftsPack = m_TournamentPart.GetReward();
            // OnCloseMailPopupWindow is passed as the reward popup's callback. It finishes the
            // node, so the node stays running until the reward popup calls back.
            rewardPopup.OpenPopup(OnCloseMailPopupWindow, false);
        }

        private void OnCloseMailPopupWindow(PopupCallbackParameters obj)
        {
            Finish();
        }
    }
}
