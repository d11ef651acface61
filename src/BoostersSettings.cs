using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Price and unlock level of each booster. price buys a pack of three, priceSingle one booster.
/// </summary>
public class BoostersSettings : ScriptableObject
{
    [Serializable]
    public class BoosterSettings
    {
        public BoosterType type;
        public int minMatch3Level;
        public int price;
        public int priceSingle;
    }

    public List<BoosterSettings> boosters = new List<BoosterSettings>();

    /// <summary>
    /// Price of three boosters; 0 for a booster not listed.
    /// </summary>
    public int GetBoosterPrice(BoosterType type)
    {
        BoosterSettings settings = boosters.Find(x => x.type == type);
        return settings != null ? settings.price : 0;
    }

    public int GetBoosterPriceSingle(BoosterType type)
    {
        BoosterSettings settings = boosters.Find(x => x.type == type);
        return settings != null ? settings.priceSingle : 0;
    }

    /// <summary>
    /// The level a booster becomes usable at; 0 (always usable) for a booster not listed.
    /// </summary>
    public int GetBoosterMinMatch3Level(BoosterType type)
    {
        BoosterSettings settings = boosters.Find(x => x.type == type);
        return settings != null ? settings.minMatch3Level : 0;
    }

    /// <summary>
    /// True when level is exactly the unlock level of a booster, which is then given in type.
    /// </summary>
    public bool IsNewBoosterUnlocked(int level, out BoosterType type)
    {
        BoosterSettings settings = boosters.Find(x => x.minMatch3Level == level);
        type = settings != null ? settings.type : default(BoosterType);
        return settings != null;
    }
}
