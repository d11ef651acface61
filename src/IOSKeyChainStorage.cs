#if UNITY_IOS && !UNITY_EDITOR
using System.Runtime.InteropServices;
#endif

/// <summary>
/// Values the iOS build keeps in the keychain, where they survive a reinstall. Other platforms
/// have no keychain.
/// </summary>
public class IOSKeyChainStorage
{
#if UNITY_IOS && !UNITY_EDITOR
    [DllImport("__Internal")]
    private static extern void KeyChainRemoveAll();
#endif

    public void RemoveAllData()
    {
#if UNITY_IOS && !UNITY_EDITOR
        KeyChainRemoveAll();
#endif
    }
}
