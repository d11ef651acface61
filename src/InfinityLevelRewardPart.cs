using System;
using System.Collections.Generic;
using Products;

/// <summary>
/// The gift of a finished block, drawn by weight from the reward packs. The drawn index is kept in
/// rewardIndexes, and saved, until the gift is taken and the list cleared.
/// </summary>
[Serializable]
public class InfinityLevelRewardPart : EventPart
{
    public List<ProductsPackWithWeight> rewards = new List<ProductsPackWithWeight>();

    [NonSerialized] public List<int> rewardIndexes = new List<int>();

    public override void OnInit()
    {
    }

    /// <summary>
    /// The pending gift, drawn now if none is pending; null without reward packs.
    /// </summary>
    public ProductsPackWithWeight GetReward()
    {
        if (rewards.Count == 0)
        {
            return null;
        }
        if (rewardIndexes.Count == 0 || rewardIndexes[0] >= rewards.Count)
        {
            rewardIndexes.Clear();
            rewardIndexes.Add(DrawIndex());
        }
        return rewards[rewardIndexes[0]];
    }

    public override void Save(EventData.SEvent sEvent)
    {
        base.Save(sEvent);
        sEvent.rewards = new List<int>(rewardIndexes);
    }

    public override void Load(EventData.SEvent sEvent)
    {
        base.Load(sEvent);
        rewardIndexes = sEvent.rewards != null ? new List<int>(sEvent.rewards) : new List<int>();
    }

    private int DrawIndex()
    {
        var collection = new WeightedCollection<ProductsPackWithWeight>();
        collection.Collection.AddRange(rewards);
        int index;
        collection.GetRandomWeightedItem(out index);
        return index;
    }
}
