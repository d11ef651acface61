using System;
using System.Collections;
using System.Collections.Generic;
using Match3Engine.Core.EventSystem;
using Match3Level;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// What a level's task logics hear from the session: its start and end, the first move, the
    /// reward conversion and the end-of-level windows. Every registered logic is told; the exit
    /// choice goes to the last one registered.
    /// </summary>
    public interface IMatch3TaskLogic : IEventHandler
    {
        void StartLevel();

        void EndSession();

        void FirstMove();

        IEnumerator FinishLevelRoutine();

        IEnumerator NoMovesRoutine();

        IEnumerator NoTimeRoutine();

        IEnumerator LizzardRunAwayRoutine();

        void TryExitFromLevel(Action doTryAgain, Action doExit);

        void QuitLevel();

        void SendRewardsBeforeConvert(List<LevelReward> rewards);

        void SendRewardsAfterConvert(List<LevelReward> rewards);

        void AddCollectItem(int slotId, int count);

        void ExplosiveChainEnd(Vector3 pos, int length);
    }
}
