using System;
using Products;

/// <summary>
/// Reward tier of a tournament: the pack for the positions up to level.
/// </summary>
[Serializable]
public class RewardEventData
{
    public int level;
    public ProductsPack pack;
}
