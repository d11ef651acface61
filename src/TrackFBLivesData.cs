using System.Collections.Generic;

/// <summary>
/// A lives exchange with Facebook friends: the player's balance and how many friends were picked.
/// </summary>
public class TrackFBLivesData
{
    public Dictionary<int, int> currency;
    public bool isDepositor;
    public int totalFriendsCount;
    public int selectedFriendsCount;
}
