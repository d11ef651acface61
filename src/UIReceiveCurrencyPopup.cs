using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tells how to earn a currency: by playing match-3 levels. Its play button starts the levels that
/// pay currencyType (the additional levels for materials, the main levels otherwise).
/// </summary>
public class UIReceiveCurrencyPopup : UIPopupWindow
{
    public SoftCurrencyType currencyType;

    public Image currencyImage;

    /// <summary>
    /// Key of the additional levels that pay materials.
    /// </summary>
    public string materialsLevelsKey = "Materials";

    public override void OpenWindow()
    {
        base.OpenWindow();
        SetCurrencyImage();
    }

    public void OnPlayButtonClick()
    {
        CloseWindow(new PopupCallbackParameters { CallbackType = PopupCallbackType.Accepted });
        UIGameWindow gameWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>(WindowsID.GameUI);
        if (currencyType == SoftCurrencyType.Materials)
        {
            gameWindow.OnStartMatch3ButtonClick(Match3Engine.Match3Type.Additional, materialsLevelsKey);
        }
        else
        {
            gameWindow.OnStartMatch3ButtonClick();
        }
    }

    public void OnCloseButtonClick()
    {
        CloseWindow(new PopupCallbackParameters { CallbackType = PopupCallbackType.Denied });
    }

    public override void TryCloseWindowByEscapeButton()
    {
        OnCloseButtonClick();
    }

    private void SetCurrencyImage()
    {
        CurrencySettings settings = ResourceManager.GetCurrencySettings();
        currencyImage.sprite = settings.Find(currencyType).sprite;
        if (currencyImage.sprite == null)
        {
            currencyImage.sprite = settings.FindSprite(currencyType);
        }
    }
}
