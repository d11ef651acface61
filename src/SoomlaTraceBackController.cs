/*
 * MonoBehaviour that, on Awake, takes the app key from the analytics settings and the user id from
 * GameServer, then initializes SoomlaTraceback with both values.
 */
using Soomla.Traceback;
using UnityEngine;

public class SoomlaTraceBackController : MonoBehaviour
{

    public string appKey = string.Empty;
    public string userID = string.Empty;

    private void Awake()
    {
        Init();
    }

    public void Init()
    {
        AnalyticsSettings.SoomlaTraceBackSettings settings = ResourceManager.GetAnalyticsSettings().GetSoomlaTraceBackSettings();
        appKey = settings.appKey;
        userID = GameServer.Instance.GetActualId;
        SoomlaTraceback.Initialize(appKey, userID);
    }
}
