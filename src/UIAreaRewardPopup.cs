/*
 * Popup shown for an unlocked area. SetData stores the area id, reward amount and currency, loads
 * the area's photo from the common sprite bundle, fills the currency display and wires the share
 * button. The reward is credited when the window closes. SwitchButtonsPanel alternates between the
 * normal buttons and the share panel when sharing is enabled, and otherwise always shows the
 * normal buttons.
 */
using Facebook.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIAreaRewardPopup : UIPopupWindow
{
    public Image areaImage;
    public TMP_Text titleTextElement;
    public TMP_Text textElements;
    public TMP_Text buttonTextElement;
    public UICurrencyItem currencyItem;
    public GameObject buttonsBlock;
    public GameObject shareButtonsBlock;
    public UISharingFacebookButton shareButton;

    private string areaId;
    private int rewardValue;
    private SoftCurrencyType currencyType;

    private bool isSharing;

    public override void OpenWindow()
    {
        base.OpenWindow();
    }

    public override void CloseWindow()
    {
        if (rewardValue > 0)
        {
            GameController.Instance.AddRewardCurrency(rewardValue, currencyType);
            // Zeroing the amount after crediting it means a second close adds nothing.
            rewardValue = 0;
        }
        
        base.CloseWindow();
    }

    void SetShareButton()
    {
        if (shareButton)
        {
            shareButton.SetCustomLink("Enclosure", areaId);
            // When a share completes, the panels are flipped back.
            shareButton.callback = (IShareResult result) => SwitchButtonsPanel();
        }
    }

    public void SwitchButtonsPanel()
    {
        if (GameController.Instance.GameSettings.sharingSettings.enableZooShare)
        {
            buttonsBlock.SetActive(!isSharing);
            shareButtonsBlock.SetActive(isSharing);
            // isSharing records which panel the next call shows, so repeated calls alternate.
            isSharing = !isSharing;
        }
        else
        {
            buttonsBlock.SetActive(true);
            shareButtonsBlock.SetActive(false);
        }
    }

    public void SetData(string areaID, int value, SoftCurrencyType type)
    {
        areaId = areaID;
        rewardValue = value;
        currencyType = type;

        var spritesBase =
            AssetBundlesLoader.Instance.GetResourceAsset<SpriteDataBase>("commonresources", "UI/AreasPhoto",
                "AreasPhotoSprites", "asset", false);

        // The sprite key is "photo_" followed by the area id, so area "lake" looks up
        // "photo_lake".
        areaImage.sprite = spritesBase.GetAsset("photo_" + areaID);
        currencyItem.gameObject.SetActive(true);
        currencyItem.SetText(value.ToString());
        currencyItem.SetType(type);

        // With isSharing true, the first switch hides the normal buttons and shows the share
        // panel, then sets isSharing to false. The next switch, such as the share callback, brings
        // the buttons back.
        isSharing = true;
        SetShareButton();
        SwitchButtonsPanel();
    }
}
