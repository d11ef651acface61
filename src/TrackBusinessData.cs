using System.Collections.Generic;

/// <summary>
/// Something that happened to a business ("available", "buy", "activate", "upgrade", "remove");
/// currencySpent maps (int)SoftCurrencyType to the amount paid.
/// </summary>
public class TrackBusinessData
{
    public string businessId;
    public string actionId;
    public int level;
    public Dictionary<int, int> currencySpent;
}
