/*
 * Shows a level-complete window with the points earned in the level, and counts the day, week and
 * month tournament totals up from where they stood when the level started. Init subscribes to the
 * match-3 logic part. OnStartLevel snapshots the three totals into ChangingValue holders tied to
 * the labels. OnCompleteLevel opens the window and tweens those holders to the current totals.
 * InitScores must run before OpenWindow, because OpenWindow reads the holders that InitScores
 * creates.
 */
using Tournaments.Match3;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using TMPro;

namespace Tournaments.UI
{
    public class UITournamentCompleteLevelSubPart : UIEventWindow
    {
        protected TournamentMatch3TaskLogicPart m_Match3Part;

        [SerializeField] protected TMP_Text currentScores = null;
        [SerializeField] protected TMP_Text dayScores = null;
        [SerializeField] protected TMP_Text weekScores = null;
        [SerializeField] protected TMP_Text monthScores = null;

        protected TournamentEventItem m_TournamentItem = null;
        protected TournamentPart m_DayPart = null;
        protected TournamentPart m_WeekPart = null;
        protected TournamentPart m_MonthPart = null;

        protected ChangingValue<int> m_DayStartScores = null;
        protected ChangingValue<int> m_WeekStartScores = null;
        protected ChangingValue<int> m_MonthStartScores = null;

        public override void Init(SpecialEventItem item)
        {
            base.Init(item);

            m_TournamentItem = (TournamentEventItem)m_Item;

            m_Match3Part = m_TournamentItem.GetPart<TournamentMatch3TaskLogicPart>();
            m_Match3Part.OnCompleteLevel += OpenWindow;
            m_Match3Part.OnStartLevel += InitScores;

            m_DayPart = m_TournamentItem.GetTournamentPartByType(TournamentEventItem.TournamentType.day);
            m_WeekPart = m_TournamentItem.GetTournamentPartByType(TournamentEventItem.TournamentType.week);
            m_MonthPart = m_TournamentItem.GetTournamentPartByType(TournamentEventItem.TournamentType.month);
        }

        /// <summary>
        /// Each holder starts at the part's total at level start, and its callback writes the new
        /// value to the matching label.
        /// </summary>
        protected virtual void InitScores()
        {
            m_DayStartScores = new ChangingValue<int>(m_DayPart.Scores, (prevScores, newScores) =>
            {
                dayScores.text = newScores.ToString();
            });
            m_WeekStartScores = new ChangingValue<int>(m_WeekPart.Scores, (prevScores, newScores) =>
            {
                weekScores.text = newScores.ToString();
            });
            m_MonthStartScores = new ChangingValue<int>(m_MonthPart.Scores, (prevScores, newScores) =>
            {
                monthScores.text = newScores.ToString();
            });
        }

        private void OnDestroy()
        {
            m_Match3Part.OnCompleteLevel -= OpenWindow;
            m_Match3Part.OnStartLevel -= InitScores;
        }

        public override void OpenWindow()
        {
            // If a total is now below its snapshot, the count starts from 0. For example, with a
            // snapshot of 500 and a total of 120, the tween runs from 0 to 120 instead of counting
            // down.
            if(m_DayPart.Scores < m_DayStartScores.Value)
            {
                m_DayStartScores.Value = 0;
            }
            if (m_WeekPart.Scores < m_WeekStartScores.Value)
            {
                m_WeekStartScores.Value = 0;
            }
            if (m_MonthPart.Scores < m_MonthStartScores.Value)
            {
                m_MonthStartScores.Value = 0;
            }

            base.OpenWindow();

            // A level worth 150 points shows "+150".
            currentScores.text = "+" + m_Match3Part.CurrentScores.Value.ToString();

            // Join places the three tweens side by side, so all three totals count up together
            // over 2 seconds with an OutExpo ease. Each setter assigns Value, and the label change
            // comes from the callback given in InitScores.
            Sequence seq = DOTween.Sequence();

            seq.Join(DOTween.To(() => m_DayStartScores.Value,
            x => m_DayStartScores.Value = x,
            m_DayPart.Scores,
            2).SetEase(Ease.OutExpo));
            seq.Join(DOTween.To(() => m_WeekStartScores.Value,
            x => m_WeekStartScores.Value = x,
            m_WeekPart.Scores,
            2).SetEase(Ease.OutExpo));
            seq.Join(DOTween.To(() => m_MonthStartScores.Value,
            x => m_MonthStartScores.Value = x,
            m_MonthPart.Scores,
            2).SetEase(Ease.OutExpo));

            seq.Play();
        }

    }
}
