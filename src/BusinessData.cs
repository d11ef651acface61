using System;
using System.Collections.Generic;
using Business;

/// <summary>
/// Save section of the businesses: whether the feature is open, whether its upgrade tutorial was
/// seen, and each business's state, level, zone and production counters.
/// </summary>
[Serializable]
public class BusinessData : BaseData
{
    [Serializable]
    public struct SBusiness
    {
        public string name;
        public BusinessItem.State state;
        public int level;
        public int buildZoneID;
        /// <summary>
        /// Start of the current production of a timed business, and whether it is full.
        /// </summary>
        public int startTime;
        public bool full;
        /// <summary>
        /// Day of month and uses of that day of a daily business.
        /// </summary>
        public int day;
        public int counter;
    }

    public bool available;
    public bool upgradeFUEWatched;
    public List<SBusiness> businesses = new List<SBusiness>();

    public override void Update()
    {
        BuildManager manager = MonoSingleton<BuildManager>.Instance;
        available = manager.available;
        upgradeFUEWatched = manager.upgradeFUEWatched;
        businesses.Clear();
        if (manager.items == null)
        {
            return;
        }
        foreach (BusinessItem item in manager.items)
        {
            SBusiness saved = new SBusiness { name = item.name, state = item.state, level = item.level, buildZoneID = item.buildZoneID };
            TimedBusinessItem timed = item as TimedBusinessItem;
            if (timed != null)
            {
                saved.startTime = timed.startTime;
                saved.full = timed.full;
            }
            DailyBusinessItem daily = item as DailyBusinessItem;
            if (daily != null)
            {
                saved.day = daily.day;
                saved.counter = daily.counter;
            }
            businesses.Add(saved);
        }
    }

    /// <summary>
    /// Businesses the game no longer has are skipped.
    /// </summary>
    public override void Apply()
    {
        base.Apply();
        BuildManager manager = MonoSingleton<BuildManager>.Instance;
        manager.available = available;
        manager.upgradeFUEWatched = upgradeFUEWatched;
        foreach (SBusiness saved in businesses)
        {
            BusinessItem item = manager.GetItemWithName(saved.name);
            if (item == null)
            {
                continue;
            }
            item.state = saved.state;
            item.level = saved.level;
            item.buildZoneID = saved.buildZoneID;
            TimedBusinessItem timed = item as TimedBusinessItem;
            if (timed != null)
            {
                timed.startTime = saved.startTime;
                timed.full = saved.full;
            }
            DailyBusinessItem daily = item as DailyBusinessItem;
            if (daily != null)
            {
                daily.day = saved.day;
                daily.counter = saved.counter;
            }
        }
    }
}
