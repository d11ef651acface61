using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The daily bonus calendar: one gift a day, counted in server days. Taking a gift on the day after
/// the last one moves the streak on; missing a day, or finishing the calendar, starts it again at
/// day 1. Received is null until the server time has been checked.
/// </summary>
public class DailyBonusController : MonoSingleton<DailyBonusController>
{
    public const string WINDOW_ID = "DailyBonusPopup";
    public const int SECONDS_IN_DAY = 86400;

    public class DailyBonusSettings : ScriptableObject
    {
        /// <summary>
        /// The return bonus for days away, granted by GameController.
        /// </summary>
        public bool oldDailyBonus;

        /// <summary>
        /// This calendar.
        /// </summary>
        public bool newDailyBonus = true;

        public int days = 7;
    }

    /// <summary>
    /// The calendar day to take next, from 1.
    /// </summary>
    public int day = 1;

    /// <summary>
    /// The product index taken on each earlier day of the streak.
    /// </summary>
    public List<int> index = new List<int>();

    /// <summary>
    /// The server day number on which the last gift was taken.
    /// </summary>
    public int lastReceivedDay = -1;

    public bool? Received { get; set; }

    public DailyBonusSettings Settings { get; private set; }

    public int Days
    {
        get { return Settings.days; }
    }

    protected override void Init()
    {
        base.Init();
        Settings = MonoSingleton<AssetBundlesLoader>.Instance.GetSettingsAsset<DailyBonusSettings>("settings", null, "DailyBonusSettings", "asset");
        if (Settings == null)
        {
            Debug.LogError("DailyBonusSettings not found");
            Settings = ScriptableObject.CreateInstance<DailyBonusSettings>();
        }
    }

    /// <summary>
    /// Checks the server day; when today's gift is not taken yet, the calendar opens. False while
    /// there is no server time.
    /// </summary>
    public bool RefreshBonusSystem()
    {
        GameServerTimerResult time = GameServer.Instance.GetServerTime();
        if (time.status == GameServerTimerStatus.NotConnected)
            return false;

        int today = time.value / SECONDS_IN_DAY;
        if (lastReceivedDay == today)
        {
            Received = true;
            return true;
        }

        if (lastReceivedDay != today - 1 || day > Days)
        {
            day = 1;
            index.Clear();
        }

        Received = false;

        UIBaseWindow window = MonoSingleton<UIMainController>.Instance.GetWindow<UIBaseWindow>(WINDOW_ID);
        if (window != null && !window.IsWindowVisible())
            window.OpenWindowInQueue();

        return true;
    }

    /// <summary>
    /// Records today's gift, chosen by the calendar window, and moves the streak to the next day.
    /// </summary>
    public void ApplyReward()
    {
        if (Received != false)
            return;

        GameServerTimerResult time = GameServer.Instance.GetServerTime();
        UIDailyBonusPopup popup = MonoSingleton<UIMainController>.Instance.GetWindow<UIDailyBonusPopup>(WINDOW_ID);

        index.Add(popup.index);
        lastReceivedDay = time.value / SECONDS_IN_DAY;
        day++;
        Received = true;

        if (MonoSingleton<Assets.Scripts.Core.StorageController>.HasInstance)
            MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SaveAll();
    }
}
