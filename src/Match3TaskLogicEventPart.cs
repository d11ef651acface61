using System;
using System.Collections;
using System.Collections.Generic;
using Match3Engine;
using Match3Level;
using UnityEngine;

/// <summary>
/// The event's side of a match-3 level: the level logic notifies it like any task logic, and it
/// raises its own events at the start, the win, the quit and the losses of the level.
/// </summary>
[Serializable]
public abstract class Match3TaskLogicEventPart : EventPart, IMatch3TaskLogic
{
    public event Action OnStartLevel;

    public event Action OnCompleteLevel;

    public event Action OnQuitLevel;

    public event Action OnLizzardsRunAway;

    public event Action OnNoMovesRoutine;

    /// <summary>
    /// The rewards entry that the last win's currency went into, and its list: the level balance's
    /// own, kept (static, as the balances are) for the level's next run. The currency is taken out
    /// of it again when a level starts, and an entry left empty is removed.
    /// </summary>
    private static List<LevelReward> s_PaidRewards;
    private static LevelReward s_CurrencyReward;

    public virtual void StartLevel()
    {
        if (s_CurrencyReward != null)
        {
            s_CurrencyReward.count -= 1;
            if (s_CurrencyReward.count == 0)
            {
                s_PaidRewards.Remove(s_CurrencyReward);
            }
            s_CurrencyReward = null;
        }
        OnStartLevel.SafeCall();
    }

    public virtual void EndSession()
    {
    }

    public virtual void FirstMove()
    {
    }

    public virtual void ExplosiveChainEnd(Vector3 pos, int length)
    {
    }

    public virtual void AddCollectItem(int slotId, int count)
    {
    }

    public virtual IEnumerator NoMovesRoutine()
    {
        OnNoMovesRoutine.SafeCall();
        yield break;
    }

    public virtual IEnumerator NoTimeRoutine()
    {
        yield break;
    }

    public virtual IEnumerator LizzardRunAwayRoutine()
    {
        OnLizzardsRunAway.SafeCall();
        yield break;
    }

    public virtual IEnumerator FinishLevelRoutine()
    {
        OnCompleteLevel.SafeCall();
        yield break;
    }

    /// <summary>
    /// A won level pays one unit of the event's currency when the event has one.
    /// </summary>
    public virtual void SendRewardsBeforeConvert(List<LevelReward> rewards)
    {
        CurrencyPart currencyPart = EventItem.GetPart<CurrencyPart>();
        if (currencyPart == null)
        {
            return;
        }
        LevelReward reward = rewards.Find(x => x.type == currencyPart.currencyType);
        if (reward == null)
        {
            reward = new LevelReward { type = currencyPart.currencyType, count = 0 };
            rewards.Add(reward);
        }
        reward.count += 1;
        s_PaidRewards = rewards;
        s_CurrencyReward = reward;
    }

    public virtual void SendRewardsAfterConvert(List<LevelReward> rewards)
    {
    }

    public virtual void QuitLevel()
    {
        OnQuitLevel.SafeCall();
    }

    /// <summary>
    /// The event does not hold the player in the level.
    /// </summary>
    public virtual void TryExitFromLevel(Action success, Action denied)
    {
        success?.Invoke();
    }
}
