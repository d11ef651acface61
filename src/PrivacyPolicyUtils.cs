using System;
using UnityEngine;

/// <summary>
/// Whether the player has accepted the privacy policy. The answer is kept in PlayerPrefs: 1 once
/// accepted, no key before the policy was ever shown.
/// </summary>
public static class PrivacyPolicyUtils
{
    private const string PrivacyPolicyKey = "PlayerPrefs.PrivacyPolicyShown";

    public static bool HasPrivacyPolicyKey
    {
        get { return PlayerPrefs.HasKey(PrivacyPolicyKey); }
    }

    public static bool IsPrivacyPolicyShown
    {
        get { return PlayerPrefs.GetInt(PrivacyPolicyKey, 0) == 1; }
    }

    /// <summary>
    /// Shows the policy popup, for a new player when isNewUser, otherwise as an update notice.
    /// Accepting stores the answer and calls onAccepted; closing the popup otherwise leaves the
    /// policy unanswered. An accepted policy calls onAccepted at once.
    /// </summary>
    public static void TryShowPrivacyPolicy(Action onAccepted, bool isNewUser)
    {
        if (IsPrivacyPolicyShown)
        {
            EventHelper.SafeCall(onAccepted);
            return;
        }

        PlayerPrefs.SetInt(PrivacyPolicyKey, 0);
        PlayerPrefs.Save();

        UIServicePopup popup = MonoSingleton<UIMainController>.Instance.GetWindow<UIServicePopup>("ServicePrivacyPolicyPopup");
        popup.OpenPopup(result =>
        {
            if (result.CallbackType != PopupCallbackType.Accepted)
            {
                return;
            }
            PlayerPrefs.SetInt(PrivacyPolicyKey, 1);
            PlayerPrefs.Save();
            EventHelper.SafeCall(onAccepted);
        }, Language.Get("PrivacyPolicy.Title", "Predef"),
            Language.Get(isNewUser ? "PrivacyPolicy.TitleNewUser" : "PrivacyPolicy.TitleUpdate", "Predef"),
            Language.Get("PrivacyPolicy.Accept", "Predef"), Language.Get("PrivacyPolicy.Text", "Predef"));
    }
}
