using UnityEngine;

/// <summary>
/// Android device data. Other platforms have none and get empty strings.
/// </summary>
public static class AndroidUtils
{
    private static string s_AdvertisingId = string.Empty;

    /// <summary>
    /// Asks the device for its advertising id; GetAdvertisingId gives it once the answer came and
    /// tracking is allowed.
    /// </summary>
    public static void RequestAdvertisingIdAsync()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        Application.RequestAdvertisingIdentifierAsync((advertisingId, trackingEnabled, error) =>
        {
            if (trackingEnabled && !string.IsNullOrEmpty(advertisingId))
            {
                s_AdvertisingId = advertisingId;
            }
        });
    }

    public static string GetAdvertisingId()
    {
        return s_AdvertisingId;
    }

    /// <summary>
    /// The "referrer" extra of the intent that started the game.
    /// </summary>
    public static string GetInstallReferrer()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return string.Empty;
        }
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject intent = activity.Call<AndroidJavaObject>("getIntent");
            return intent.Call<string>("getStringExtra", "referrer") ?? string.Empty;
        }
    }
}
