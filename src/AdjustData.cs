/*
 * Keeps a serializable list of event keys and a stats struct, and copies six counters between that
 * struct and the CyleTraController singleton. Update reads ads, days, first entry time, sessions,
 * purchases and logins from the controller into adjustStats. Apply writes the same six back.
 * AddEvent, RemoveEvent and IsEventTracked are membership checks over the events list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AdjustData : BaseData
{
    /// <summary>
    /// Private but marked SerializeField, so Unity serialization still stores the keys with the
    /// data.
    /// </summary>
    [SerializeField]
    List<string> events = new List<string>();

    [Serializable]
    public struct SAdjust
    {

        public bool isRegistrated;
        public int adsWatched;
        public int invitedFriendsCount;
        public int firstEntryTime;
        public int level;
        public bool isTutorialEnded;
        public int sessionsCountOnInstallDay;
        public bool isBecomeDepositor;
        public bool isActiveDepositor;

        public int days;
        public int sessionsCount;
        public int secondary_level;
        public int purchases;
        public int logins;
    }
    /// <summary>
    /// Only adsWatched, days, firstEntryTime, sessionsCount, purchases and logins are synced by
    /// Update and Apply; the other fields are not touched here.
    /// </summary>
    public SAdjust adjustStats = new SAdjust();

    public bool IsEventTracked(string key)
    {
        return events.Contains(key);
    }

    public void RemoveEvent(string key)
    {
        events.Remove(key);
    }

    public void AddEvent(string key)
    {
        // Appends without checking for an existing key, so a key added twice needs two RemoveEvent
        // calls before IsEventTracked returns false.
        events.Add(key);
    }


    public override void Update()
    {
        adjustStats.adsWatched = MonoSingleton<CyleTra.CyleTraController>.Instance.ads;
        adjustStats.days = MonoSingleton<CyleTra.CyleTraController>.Instance.days;
        adjustStats.firstEntryTime = MonoSingleton<CyleTra.CyleTraController>.Instance.firstEntryTime;
        adjustStats.sessionsCount = MonoSingleton<CyleTra.CyleTraController>.Instance.sessions;
        adjustStats.purchases = MonoSingleton<CyleTra.CyleTraController>.Instance.purchases;
        adjustStats.logins = MonoSingleton<CyleTra.CyleTraController>.Instance.logins;
    }

    public override void Apply()
    {
        MonoSingleton<CyleTra.CyleTraController>.Instance.ads = adjustStats.adsWatched;
        MonoSingleton<CyleTra.CyleTraController>.Instance.days = adjustStats.days;
        // A stored value of 0 counts as unset and is replaced with the current time, so the
        // controller always gets a nonzero first entry time.
        MonoSingleton<CyleTra.CyleTraController>.Instance.firstEntryTime = adjustStats.firstEntryTime != 0 ? adjustStats.firstEntryTime : DateTimeUtils.GetCurrentTime();
        MonoSingleton<CyleTra.CyleTraController>.Instance.sessions = adjustStats.sessionsCount;
        MonoSingleton<CyleTra.CyleTraController>.Instance.purchases = adjustStats.purchases;
        MonoSingleton<CyleTra.CyleTraController>.Instance.logins = adjustStats.logins;
    }
}
