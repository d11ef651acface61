/// <summary>
/// The sharing settings: native shares (settings) and Facebook page shares (ogSettings), read
/// from the settings bundle when the manager starts.
/// </summary>
public class SharingManager : MonoSingleton<SharingManager>
{
    private const string SETTINGS_NAME = "SharingSettings";
    private const string OG_SETTINGS_NAME = "OpenGraphSharingSettings";

    public SharingSettings settings;
    public OpenGraphSharingSettings ogSettings;

    protected override void Init()
    {
        base.Init();
        settings = MonoSingleton<AssetBundlesLoader>.Instance.GetSettingsAsset<SharingSettings>(AssetBundlesLoader.SETTINGS_BUNDLE, null, SETTINGS_NAME, "asset");
        ogSettings = MonoSingleton<AssetBundlesLoader>.Instance.GetSettingsAsset<OpenGraphSharingSettings>(AssetBundlesLoader.SETTINGS_BUNDLE, null, OG_SETTINGS_NAME, "asset");
    }
}
