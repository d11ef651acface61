/*
 * Counts tournament points during a match-3 level. Bomb, rainbow and rocket handlers add
 * table-driven points to an observable score, and the ones given a slot also record that slot's
 * world position. StartLevel zeroes the score, and skipping the reward screen turns remaining
 * moves into points. After the level, SendRewardsAfterConvert adds the score to the event's
 * tournaments and sends an analytics record built from the analytics controller and the day, week
 * and month tournament parts.
 */
using Assets.Scripts.Cutscene;
using Tournaments;
using Match3Level;
using Match3Engine;
using Match3Engine.Core.EventSystem;
using Match3Engine.Explosions;
using System.Collections.Generic;
using UnityEngine;

namespace Tournaments.Match3
{
    [NodeGroup("Tournament")]
    public class TournamentMatch3TaskLogicPart : Match3TaskLogicEventPart, IBombDestroyHandler, IRainbowHandler, IRocketDestroyHandler, ISkipRewardEventHandler
    {
        protected TournamentEventItem m_TournamentEventItem;
        
        /// <summary>
        /// Listeners of CurrentScores are told of every increment. Handlers that take a slot set
        /// SlotPosition before adding points, so the position is already current when the score
        /// changes.
        /// </summary>
        protected ChangingValue<int> m_CurrentScores;
        protected ChangingValue<Vector3> m_SlotPosition;

        public ChangingValue<int> CurrentScores => m_CurrentScores;
        public ChangingValue<Vector3> SlotPosition => m_SlotPosition;

        public override void OnInit()
        {
            m_TournamentEventItem = (TournamentEventItem)EventItem;
            
            m_CurrentScores = new ChangingValue<int>(0);
            m_SlotPosition = new ChangingValue<Vector3>(Vector3.zero);
        }
        public override void StartLevel()
        {
            // The score is reset before the base start logic runs, so each level begins counting
            // from zero.
            m_CurrentScores.Value = 0;
            
            base.StartLevel();
        }

        public virtual void OnBomb(int radius, IExplosion explosion, Slot slot)
        {
            m_SlotPosition.Value = slot.transform.position;

            // A mix of two bombs looks up both radii and doubles the sum: radii 1 and 2 give (20 +
            // 30) * 2 = 100. Any radius outside 0–3 makes the table lookup throw.
            if (explosion is MixExplosion)
            {
                var mixExplosion = explosion as MixExplosion;
                var tuple = mixExplosion.GetExplosionRadius();
                
                m_CurrentScores.Value += (TournamentConstants.SCORES_BY_BOMB[tuple.radiusA] + TournamentConstants.SCORES_BY_BOMB[tuple.radiusB]) * 2;
            }
            else
            {
                // Plain bombs use the radius-only overload, which leaves SlotPosition as set
                // above.
                OnBomb(radius);
            }
        }
        public virtual void OnBomb(int radius)
        {
            m_CurrentScores.Value += TournamentConstants.SCORES_BY_BOMB[radius];
        }
        public virtual void OnRainbow(bool isMix, Slot slot)
        {
            m_SlotPosition.Value = slot.transform.position;
            
            // Index 1 is the mixed rainbow, worth 100 points against 25 for a plain one.
            m_CurrentScores.Value += TournamentConstants.SCORES_BY_RAINBOW[isMix ? 1 : 0];
        }
        public virtual void OnRainbow()
        {
            m_CurrentScores.Value += TournamentConstants.SCORES_BY_RAINBOW[0];
        }
        public virtual void OnRocket(Slot slot)
        {
            m_SlotPosition.Value = slot.transform.position;

            m_CurrentScores.Value += TournamentConstants.SCORES_BY_ROCKET;
        }
        public override void SendRewardsAfterConvert(List<LevelReward> rewards)
        {
            base.SendRewardsAfterConvert(rewards);

            // The three parts are used without null checks, so the event must have day, week and
            // month tournaments.
            var dayTournamentPart = m_TournamentEventItem.GetTournamentPartByType(TournamentEventItem.TournamentType.day);
            var weekTournamentPart = m_TournamentEventItem.GetTournamentPartByType(TournamentEventItem.TournamentType.week);
            var monthTournamentPart = m_TournamentEventItem.GetTournamentPartByType(TournamentEventItem.TournamentType.month);
            
            var dayScores = monthTournamentPart.Scores;
            var weekScores = weekTournamentPart.Scores;
            var monthScores = dayTournamentPart.Scores;

            MonoSingleton<Match3AnalyiticsController>.Instance.SetTournamentScores(CurrentScores.Value);
            
            // The tournament parts' Scores were read above, before AddScores, and the record below
            // adds this level's score to those stored values itself.
            m_TournamentEventItem.AddScores(CurrentScores.Value);

            var data = new TrackTournamentData();
            
            data.bundleVersion = MonoSingleton<Match3AnalyiticsController>.Instance.bundleVersion;
            data.levelVersion = MonoSingleton<Match3AnalyiticsController>.Instance.levelVersion;
            data.ABGroupName = MonoSingleton<Match3AnalyiticsController>.Instance.abGroupName;
            data.isTutorial = MonoSingleton<Match3AnalyiticsController>.Instance.isTutorial;
            
            data.type = MonoSingleton<Match3AnalyiticsController>.Instance.match3Type;
            data.key  = MonoSingleton<Match3AnalyiticsController>.Instance.match3Key;
            data.levelId = MonoSingleton<Match3AnalyiticsController>.Instance.levelId;
            
            data.group_id_d = dayTournamentPart.Id;
            data.group_id_w = weekTournamentPart.Id;
            data.group_id_m = monthTournamentPart.Id;
            
            data.score_rec = CurrentScores.Value;
            data.score_d = monthScores + CurrentScores.Value;
            data.score_w = weekScores + CurrentScores.Value;
            data.score_m = dayScores + CurrentScores.Value;
            
            data.ranking_d = dayTournamentPart.Position;
            data.ranking_w = weekTournamentPart.Position;
            data.ranking_m = monthTournamentPart.Position;
            
            data.isDepositor = MonoSingleton<Match3AnalyiticsController>.Instance.iapHistory.IsDepositor();

            MonoSingleton<AnalyticsController>.Instance.TrackTournament(data);
		}
        
        public void OnSkipReward()
        {
            // Each remaining move adds SCORES_BY_LEFT_MOVE separately: 5 moves give 50 points and
            // five change notifications.
            for (int i = 0; i < SessionAssistant.MovesCount; i++)
            {
                m_CurrentScores.Value += TournamentConstants.SCORES_BY_LEFT_MOVE;
            }
        }
    }
}
