/*
 * Shows a window with the points scored in the current level when the logic part raises
 * OnQuitLevel, OnLizzardsRunAway or OnNoMovesRoutine. The label follows the level score through a
 * listener on CurrentScores. OnDestroy removes that listener and the three event handlers.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using Tournaments.Match3;

namespace Tournaments.UI
{
    public class UITournamentLoseScoresSubPart : UIEventWindow
    {
        [SerializeField] protected TMP_Text m_ScoresLabel = null;

        protected TournamentEventItem m_TournamentItem = null;
        protected TournamentMatch3TaskLogicPart m_Match3Part = null;

        public override void Init(SpecialEventItem item)
        {
            base.Init(item);

            m_TournamentItem = (TournamentEventItem)item;
            m_Match3Part = m_TournamentItem.GetPart<TournamentMatch3TaskLogicPart>();
            m_Match3Part.CurrentScores.OnValueChanged.AddListener(OnScoresChanged);

            m_Match3Part.OnQuitLevel += OpenWindow;
            m_Match3Part.OnLizzardsRunAway += OpenWindow;
            m_Match3Part.OnNoMovesRoutine += OpenWindow;
        }

        public override void OpenWindow()
        {
            // A level score of 0 returns before base.OpenWindow, so the window stays shut.
            if (m_Match3Part.CurrentScores.Value == 0)
            {
                return;
            }
            base.OpenWindow();
        }

        private void OnDestroy()
        {
            m_Match3Part.CurrentScores.OnValueChanged.RemoveListener(OnScoresChanged);
            m_Match3Part.OnQuitLevel -= OpenWindow;
            m_Match3Part.OnLizzardsRunAway -= OpenWindow;
            m_Match3Part.OnNoMovesRoutine -= OpenWindow;
        }

        protected virtual void OnScoresChanged(int prevScores, int newScores)
        {
            m_ScoresLabel.text = newScores.ToString();
        }

    } 
}
