using Mails;
using UnityEngine;

/// <summary>
/// Settings and data assets by fixed name. GeneralSettings and the product lists sit at the root
/// of the Resources folder, the others in the settings bundle.
/// </summary>
public static class ResourceManager
{
    private const string GENERAL_SETTINGS = "GeneralSettings";
    private const string PRODUCT_DATA = "StoreProductsData";
    private const string NAVIGATION_POINTS = "NavigationPoints";

    public static GeneralSettings GetGeneralSettings()
    {
        return Resources.Load<GeneralSettings>(GENERAL_SETTINGS);
    }

    public static GameSettings GetGameSettings()
    {
        return GetSettings<GameSettings>("GameSettings");
    }

    public static CurrencySettings GetCurrencySettings()
    {
        return GetSettings<CurrencySettings>("CurrencySettings");
    }

    public static AnalyticsSettings GetAnalyticsSettings()
    {
        return GetSettings<AnalyticsSettings>("AnalyticsSettings");
    }

    public static Match3Settings GetMatch3Settings()
    {
        return GetSettings<Match3Settings>("Match3Settings");
    }

    public static MailsDatabase GetAllMails()
    {
        return GetSettings<MailsDatabase>("MailsDatabase");
    }

    /// <summary>
    /// The bank's product list text.
    /// </summary>
    public static TextAsset GetProductData()
    {
        return GetResource<TextAsset>(PRODUCT_DATA);
    }

    public static GameObject GetNavigationPoints()
    {
        return GetResource<GameObject>(NAVIGATION_POINTS);
    }

    /// <summary>
    /// The asset at path of the bundle, or at path of the Resources root when bundleName is empty.
    /// </summary>
    public static T GetResource<T>(string path, string bundleName = "") where T : Object
    {
        if (string.IsNullOrEmpty(bundleName))
        {
            return MonoSingleton<AssetBundlesLoader>.Instance.LoadAsset<T>(path);
        }
        return MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<T>(bundleName, path);
    }

    private static T GetSettings<T>(string name) where T : Object
    {
        return MonoSingleton<AssetBundlesLoader>.Instance.GetSettingsAsset<T>(AssetBundlesLoader.SETTINGS_BUNDLE, null, name, "asset");
    }
}
