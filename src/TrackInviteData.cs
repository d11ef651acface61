using System.Collections.Generic;

/// <summary>
/// Facebook invites that went out, with the player's state when sending them.
/// </summary>
public class TrackInviteData
{
    public int selectedFriendsCount;
    public int levelId;
    public int livesBalance;
    public bool isDepositor;
    public Dictionary<int, int> currency;
    public string triggeredBy;
    public string screenSource;
}
