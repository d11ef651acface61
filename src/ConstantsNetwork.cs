using System.Text;

/// <summary>
/// Where the game server is and the key its requests are signed with, both from GeneralSettings.
/// </summary>
public static class ConstantsNetwork
{
    /// <summary>
    /// The server's base address, ending with a slash.
    /// </summary>
    public static string GetBaseURL()
    {
        return ResourceManager.GetGeneralSettings().gameServerUrl;
    }

    public static byte[] GetServerKeyBytes()
    {
        return Encoding.UTF8.GetBytes(ResourceManager.GetGeneralSettings().gameServerKey);
    }
}
