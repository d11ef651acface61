using System.Collections.Generic;

/// <summary>
/// The player's balance at the start of a session: currencies by (int)SoftCurrencyType, boosters
/// and friends.
/// </summary>
public class TrackBalanceData
{
    public Dictionary<int, int> currency;
    public Dictionary<BoosterType, int> booster;
    public bool isDepositor;
    public int totalFriendsCount;
}
