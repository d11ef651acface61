/*
 * One currency widget showing an amount, a currency sprite and a button. While enabled, it
 * registers itself as an anchor with UIMainController's anchor controller. Its anchor id is the
 * currency type's name and its anchor position is the icon transform; the anchor setters ignore
 * assigned values.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class UICurrencyItem : MonoBehaviour, IAnchor
{
    public SoftCurrencyType type;
    public TextMeshProUGUI text;
    public Button currencyButton;
    public Image currencyImage;
    public Transform rewardedAnimation;

    string IAnchor.Id
    {
        get => type.ToString();
        set { }
    }

    Transform IAnchor.Position
    {
        get => GetIconTransform();
        set { }
    }

    private void OnEnable()
    {
        MonoSingleton<UIMainController>.Instance.anchorController.AddAnchor(this);
    }

    private void OnDisable()
    {
        if (MonoSingleton<UIMainController>.HasInstance)
        {
            // Skipped when no UIMainController instance exists.
            MonoSingleton<UIMainController>.Instance.anchorController.RemoveAnchor(this);
        }
    }

    public void SetText(string textValue)
    {
        text.text = textValue;
    }

    public void SetImage(SoftCurrencyType type)
    {
        CurrencySettings settings = ResourceManager.GetCurrencySettings();
        // Falls back to FindSprite when the settings entry has no sprite.
        currencyImage.sprite = settings.Find(type).sprite;
        if(currencyImage.sprite == null)
            currencyImage.sprite = settings.FindSprite(type);
    }

    public void SetType(SoftCurrencyType type)
    {
        this.type = type;
        SetImage((int)type);
    }

    public void SetImage(int type)
    {
        this.SetImage((SoftCurrencyType)type);
    }

    public void SetButtonAction(UnityAction action)
    {
        // Listeners accumulate: calling this twice makes one click run both actions.
        this.currencyButton.onClick.AddListener(action);
    }

    public Transform GetIconTransform()
    {
        return this.currencyImage.transform;
    }

    public Image GetIcon()
    {
        return currencyImage;
    }
}
