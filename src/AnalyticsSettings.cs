using System;
using CyleTra;
using UnityEngine;

/// <summary>
/// Settings of the analytics services: the backoffice event sender, the CyleTra milestone tracker
/// and the Soomla traceback for each mobile platform.
/// </summary>
public class AnalyticsSettings : ScriptableObject
{
    [Serializable]
    public class BraredexBackofficeSettings
    {
        public string url;
        public string AuthorizationToken;
        public bool EncryptData;
        public bool LogEnable;
        /// <summary>
        /// Seconds between two flushes of the queued events.
        /// </summary>
        public float UpdateTime = 30f;
    }

    [Serializable]
    public class SoomlaTraceBackSettings
    {
        public string appKey;
    }

    public BraredexBackofficeSettings braredexSettings = new BraredexBackofficeSettings();

    public CyleTraSettings cyleTraSettings;

    [SerializeField]
    private SoomlaTraceBackSettings soomlaTraceBackAndroid = new SoomlaTraceBackSettings();

    [SerializeField]
    private SoomlaTraceBackSettings soomlaTraceBackIOS = new SoomlaTraceBackSettings();

    /// <summary>
    /// The iOS settings on iPhone, the Android settings everywhere else.
    /// </summary>
    public SoomlaTraceBackSettings GetSoomlaTraceBackSettings()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer ? soomlaTraceBackIOS : soomlaTraceBackAndroid;
    }
}
