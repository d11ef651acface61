using System;
using System.Collections;
using System.Collections.Generic;
using Match3Level;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// Base of the session's own task logics. Every step does nothing unless a subclass takes it
    /// over; the exit choice lets the player leave the usual way (doTryAgain, as the event logics
    /// do). Logics with a higher Prior are registered first, so they are told first and are never
    /// the one asked last.
    /// </summary>
    public class Match3TaskLogic : IMatch3TaskLogic
    {
        protected int m_Prior;

        public int Prior
        {
            get { return m_Prior; }
        }

        public virtual void StartLevel()
        {
        }

        public virtual void EndSession()
        {
        }

        public virtual void FirstMove()
        {
        }

        public virtual IEnumerator FinishLevelRoutine()
        {
            yield break;
        }

        public virtual IEnumerator NoMovesRoutine()
        {
            yield break;
        }

        public virtual IEnumerator NoTimeRoutine()
        {
            yield break;
        }

        public virtual IEnumerator LizzardRunAwayRoutine()
        {
            yield break;
        }

        public virtual void TryExitFromLevel(Action doTryAgain, Action doExit)
        {
            if (doTryAgain != null)
            {
                doTryAgain();
            }
        }

        public virtual void QuitLevel()
        {
        }

        public virtual void SendRewardsBeforeConvert(List<LevelReward> rewards)
        {
        }

        public virtual void SendRewardsAfterConvert(List<LevelReward> rewards)
        {
        }

        public virtual void AddCollectItem(int slotId, int count)
        {
        }

        public virtual void ExplosiveChainEnd(Vector3 pos, int length)
        {
        }
    }
}
