using System;
using System.Collections.Generic;

/// <summary>
/// Save section of the daily bonus calendar: the day to take next, the gifts taken in the streak
/// and the server day of the last one.
/// </summary>
[Serializable]
public class DailyBonusData : BaseData
{
    public int day = 1;
    public List<int> index = new List<int>();
    public int lastReceivedDay = -1;

    public override void Update()
    {
        DailyBonusController controller = MonoSingleton<DailyBonusController>.Instance;
        day = controller.day;
        index = new List<int>(controller.index);
        lastReceivedDay = controller.lastReceivedDay;
    }

    public override void Apply()
    {
        base.Apply();
        DailyBonusController controller = MonoSingleton<DailyBonusController>.Instance;
        controller.day = day;
        controller.index = new List<int>(index);
        controller.lastReceivedDay = lastReceivedDay;
    }
}
