using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Match3Engine;

#if UNITY_IPHONE
using UnityEngine.iOS;
#endif

public static class AppUtils
{
    public static void OpenLinkInNewTab(string url, bool isfbLink = false)
    {
        if (!isfbLink)
            Application.OpenURL(url);
        else
        {
            if (CheckPackageAppIsPresent("com.facebook.katana"))
                Application.OpenURL("fb://page/100000000000000");
            else
                Application.OpenURL(url);
        }
    }

    public static string GetQueryString()
    {
        int index = Application.absoluteURL.IndexOf("?");
        return index == -1 ? string.Empty : Application.absoluteURL.Split("?"[0])[1];
    }

    public static void SendEmail(string email, string subject, string body)
    {
        string linkFormat = string.Format("mailto:{0}?subject={1}&body={2}", email, EscapeURL(subject),
            EscapeURL(body));
        Application.OpenURL(linkFormat);
    }

    public static string EscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    public static void ShowInviteButton()
    {
    }

    public static void ShowFacebookIdInWeb()
    {
    }

    public static void ShowInternalIdInWeb(string id)
    {
    }

    private static bool CheckPackageAppIsPresent(string package)
    {
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject PackageManager = activity.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject AppList = PackageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);

        int size = AppList.Call<int>("size");
        for (int i = 0; i < size; i++)
        {
            AndroidJavaObject appInfo = AppList.Call<AndroidJavaObject>("get", i);
            string packageNew = appInfo.Get<string>("packageName");

            if (packageNew.CompareTo(package) == 0)
            {
                return true;
            }
        }

        return false;
    }

    public static string GetGameVersion()
    {
        int majorBundleVersion = ResourceManager.GetGeneralSettings().MajorBundleVersionInt;

        return string.Format("{0} ({1}) bv={2}", Application.version, ResourceManager.GetGeneralSettings().androidVersionCode,
            majorBundleVersion);
    }

    public static string GetReportIssueMail(int coins, Match3Type match3Type, string match3Key, int level)
    {
        string message = Language.Get("Mail.ReportIssue.Text", "Common");
        string additionalData = string.Format("{0},Type={1},Key={2}", level.ToString(), match3Type, match3Key);
        string bodyMail = string.Format(message, GetActualUserId(true), GetOperatingSystem(), GetDeviceModel(),
            GetGameVersion(), GetRam(), GetAdvertisingId(), coins, additionalData);
        return bodyMail;
    }

    public static string GetRam()
    {
        return string.Format("{0}MB", SystemInfo.systemMemorySize);
    }

    public static string GetActualUserId(bool forAuth)
    {
        return GameServer.Instance.GetActualId;
    }

    private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    public static long GetCurrentUnixTimestampMillis()
    {
        return (long)(DateTime.UtcNow - UnixEpoch).TotalMilliseconds;
    }

    public static string GetDeviceModel()
    {
        return SystemInfo.deviceModel;
    }

    public static string GetOperatingSystem()
    {
        return SystemInfo.operatingSystem;
    }

    public static string GetAdvertisingId()
    {
        string adv = AndroidUtils.GetAdvertisingId();
        return string.IsNullOrEmpty(adv) ? IronSource.Agent.getAdvertiserId() : adv;
    }

    public static string GetInstallReferrer()
    {
        return AndroidUtils.GetInstallReferrer();
    }

    private static Regex _osVersionRegex = new Regex(@"\d+\.\d+(\.\d+)?");

    public static string GetMobileOSVersion()
    {
        string operatingSystem = SystemInfo.operatingSystem;
        Match match = _osVersionRegex.Match(operatingSystem);
        if (match.Success)
            operatingSystem = match.Groups[0].Value;
        return operatingSystem;
    }

    public static string GetScreenResolutionString()
    {
        return string.Format("{0} x {1}", Screen.currentResolution.width, Screen.currentResolution.height);
    }

    public static string GetDeviceId()
    {
        string deviceId = string.Empty;

        return SystemInfo.deviceUniqueIdentifier;
    }
}
