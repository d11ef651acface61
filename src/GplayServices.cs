using System;
using UnityEngine;

/// <summary>
/// Google Play Games sign-in. ConnectedPrefs keeps the player's last choice, so a player who
/// disconnected is not signed in again automatically at start.
/// </summary>
public static class GplayServices
{
    private const string CONNECTED_PREFS_KEY = "GplayServices.Connected";

    private static bool s_Connected;

    public static bool Connected
    {
        get { return s_Connected && Social.Active.localUser.authenticated; }
    }

    public static bool ConnectedPrefs
    {
        get { return PlayerPrefs.GetInt(CONNECTED_PREFS_KEY, 1) == 1; }
        private set
        {
            PlayerPrefs.SetInt(CONNECTED_PREFS_KEY, value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Signs in and calls back with the result. An automatic attempt (isManually false) is skipped
    /// with false when the player chose to disconnect.
    /// </summary>
    public static void InitAndConnect(bool isManually, Action<bool> callback)
    {
        if (!isManually && !ConnectedPrefs)
        {
            EventHelper.SafeCall(callback, false);
            return;
        }

        Social.Active.localUser.Authenticate(success =>
        {
            s_Connected = success;
            if (success)
            {
                ConnectedPrefs = true;
            }
            Debug.Log("Google Play sign-in: " + success);
            EventHelper.SafeCall(callback, success);
        });
    }

    public static void Disconnect()
    {
        s_Connected = false;
        ConnectedPrefs = false;
    }
}
