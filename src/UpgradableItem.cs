/*
 * Holds one upgrade step whose progress counts toward a target, through match-3 levels or
 * purchases. progress is the serialized target, and every method acts only while currentProgress
 * is below it. currentProgress is NonSerialized, so it resets to 0 on load and RepairSaveManager
 * rebuilds it as match-3 level minus one.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class UpgradableItem {
    [System.NonSerialized]
    public int currentProgress;
    public int progress;
    public Match3Engine.Match3Type match3Type;
    public string match3TypeKey;

    public virtual void PlayLevel(UnityAction onPlay = null) {
        if (currentProgress < progress) {
            var window = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");
            window.OnStartMatch3ButtonClick(match3Type, match3TypeKey);
            EventHelper.SafeCall(onPlay);
        }
    }

    public virtual void TryIncreaseProgressByLevelComplete(Match3Engine.Match3Type type, string key, UnityAction onLevel = null) {
        if (currentProgress < progress && match3Type == type && match3TypeKey == key) {
            currentProgress++;
            EventHelper.SafeCall(onLevel);    
        }
    }
    
    /// <summary>
    /// If the currency subtraction fails, nothing changes. On success the stored match-3 level
    /// rises together with currentProgress, which keeps the level-minus-one offset.
    /// </summary>
    public virtual void TryIncreaseProgressByBuy(Price price, UnityAction onBuy = null) {
        if (currentProgress < progress && GameController.Instance.TrySubstractCurrency(price.value, price.currencyType)) {
            currentProgress++;
            EventHelper.SafeCall(onBuy);
            var match3Data = GameController.Instance.GetMatch3Data(match3TypeKey, match3Type);
            if (match3Data != null) match3Data.level++;
        }
    }
}
