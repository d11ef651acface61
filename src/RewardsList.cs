using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Rewards read from a JSON array of {"type": RewardType name, "amount": n}. Entries with an
/// unknown type are logged and left out.
/// </summary>
public class RewardsList
{
    public List<BaseReward> Rewards { get; private set; }

    public RewardsList(JSONArray json)
    {
        Rewards = new List<BaseReward>();
        if (json == null)
        {
            return;
        }
        for (int i = 0; i < json.Count; i++)
        {
            JSONNode node = json[i];
            RewardType rewardType;
            if (!Enum.TryParse((string)node["type"], true, out rewardType))
            {
                Debug.LogWarningFormat("Unknown reward type: {0}", (string)node["type"]);
                continue;
            }
            Rewards.Add(BaseReward.CreateRewardByType(rewardType, node["amount"].AsInt));
        }
    }

    public void ReceiveAllRewards()
    {
        for (int i = 0; i < Rewards.Count; i++)
        {
            Rewards[i].ReceiveReward();
        }
    }

    /// <summary>
    /// The first coins reward, or null when there is none.
    /// </summary>
    public CoinsReward GetCoinsReward()
    {
        return Rewards.Find(x => x is CoinsReward) as CoinsReward;
    }
}
