using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The currencies a player has, with their start values, icons and collect effects.
/// </summary>
public class CurrencySettings : ScriptableObject
{
    [Serializable]
    public class CurrencySettingsItem
    {
        public SoftCurrencyType type;
        public int startValue;
        public Sprite sprite;
        /// <summary>
        /// The icon in a bundle, used when sprite is not set.
        /// </summary>
        public AssetBundleSprite spriteAsset = new AssetBundleSprite();
        /// <summary>
        /// Effect played where a collected currency lands; none when no source is set.
        /// </summary>
        public AssetBundleGameObject effect = new AssetBundleGameObject();
    }

    public List<CurrencySettingsItem> availableCurrency = new List<CurrencySettingsItem>();

    public bool HasItem(SoftCurrencyType type)
    {
        return Find(type) != null;
    }

    /// <summary>
    /// Null for a type the settings do not list.
    /// </summary>
    public CurrencySettingsItem Find(SoftCurrencyType type)
    {
        return availableCurrency.Find(x => x.type == type);
    }

    /// <summary>
    /// The icon loaded from the bundle, for entries whose sprite is not set.
    /// </summary>
    public Sprite FindSprite(SoftCurrencyType type)
    {
        CurrencySettingsItem item = Find(type);
        return item != null ? item.spriteAsset.GetSource() : null;
    }

    public GameObject FindEffect(SoftCurrencyType type)
    {
        CurrencySettingsItem item = Find(type);
        return item != null ? item.effect.GetSource() : null;
    }
}
