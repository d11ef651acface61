using UnityEngine;

/// <summary>
/// How an offer is shown: the popup window, the sale notification on the home screen and the texts
/// and reward prefabs of the popup. Offers name it by their "asset".
/// </summary>
[CreateAssetMenu(menuName = "SpecialOffers/SpecialOfferSO")]
public class SpecialOfferSO : ScriptableObject
{
    private const string LOCALIZATION_SHEET = "SpecialOffers";

    public string popupName;

    /// <summary>
    /// Empty when the offer has no notification.
    /// </summary>
    public string saleNotificationName;

    /// <summary>
    /// Reward prefab name with {0} for the reward's own prefab name.
    /// </summary>
    public string rewardPrefabNameTemplate = "{0}";

    public string buttonTextKey;

    public string percentTextKey;

    public UIBaseSpecialOfferPopup GetSpecialOfferPopup(SpecialOffer offer)
    {
        return MonoSingleton<UIMainController>.Instance.GetWindow<UIBaseSpecialOfferPopup>(popupName);
    }

    public void ShowPopup(SpecialOffer offer)
    {
        GetSpecialOfferPopup(offer).OpenWindow(offer, this);
    }

    /// <summary>
    /// Puts the offer's popup into the bank window as one of its packs.
    /// </summary>
    public void AddToBank(SpecialOffer offer)
    {
        UIBaseSpecialOfferPopup popup = GetSpecialOfferPopup(offer);
        popup.Init(offer, this);
        MonoSingleton<UIMainController>.Instance.GetWindow<UIBankPopup>("BankPopup").AddPack(popup);
    }

    /// <summary>
    /// Shows the saleNotificationName prefab of the ui bundle on the home screen.
    /// </summary>
    public void ShowNotificationItem(SpecialOffer offer)
    {
        var gameUI = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
        GameObject prefab = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<GameObject>("uibundle", saleNotificationName);
        if (gameUI != null && prefab != null)
        {
            gameUI.notificationsPanel.saleNotificationContainer.ShowNotification(prefab);
        }
    }

    public string GetLocalizedButtonText()
    {
        return Language.Get(buttonTextKey, LOCALIZATION_SHEET);
    }

    public string GetLocalizedPercentText()
    {
        return Language.Get(percentTextKey, LOCALIZATION_SHEET);
    }
}
