using UnityEngine;

/// <summary>
/// Build and environment settings, read before any bundle loads. serverDebugMode and serverTestMode
/// are set at run time from the game server's answers.
/// </summary>
public class GeneralSettings : ScriptableObject
{
    public enum Environment
    {
        Development,
        Staging,
        Production
    }

    public Environment environment = Environment.Production;

    [SerializeField]
    private bool debugMode;

    public bool serverDebugMode;
    public bool serverTestMode;

    public bool DontEncryptLocalSaves;

    [SerializeField]
    private int buildNumber;

    public int androidVersionCode;

    /// <summary>
    /// Version of the content bundles, "major.minor".
    /// </summary>
    [SerializeField]
    private string bundleVersion = "1.0";

    /// <summary>
    /// Base address of the game server, ending with a slash.
    /// </summary>
    public string gameServerUrl;

    /// <summary>
    /// Key the game server checks request signatures with.
    /// </summary>
    public string gameServerKey;

    /// <summary>
    /// On when the build is set to debug or the game server asks for it.
    /// </summary>
    public bool DebugMode
    {
        get { return debugMode || serverDebugMode; }
    }

    /// <summary>
    /// The major part of bundleVersion: "3.2" gives 3.
    /// </summary>
    public int MajorBundleVersionInt
    {
        get
        {
            int dot = bundleVersion.IndexOf('.');
            return int.Parse(dot < 0 ? bundleVersion : bundleVersion.Substring(0, dot));
        }
    }

    public int GetBuildNumber()
    {
        return buildNumber;
    }
}
