using System.Collections.Generic;

/// <summary>
/// A quest task that started or finished; currencySpent maps (int)SoftCurrencyType to the amount
/// paid for it.
/// </summary>
public class TrackQuestData
{
    public string taskType;
    public string taskId;
    public Dictionary<int, int> currencySpent = new Dictionary<int, int>();
}
