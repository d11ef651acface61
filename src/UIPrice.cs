/*
 * Shows a price as a currency icon and an amount on a button, and hides the button when there is
 * no price to show.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIPrice : MonoBehaviour
{
    public Price price;
    public Image icon;
    public TMP_Text priceText;
    public Button button;

    public void OnOriginSet(Price price)
    {
        this.Refresh(price);
    }

    public void Refresh(Price price)
    {
        this.price = price;
        // A value of -1 hides the button, just as a null price does.
        if (price == null || price.value == -1)
        {
            button.gameObject.SetActive(false);
        }
        else
        {
            button.gameObject.SetActive(true);
            
            // The icon comes from the currency settings entry for the price's currency type.
            var setting = ResourceManager.GetCurrencySettings().Find(price.currencyType);
            icon.sprite = setting.sprite;
            priceText.text = price.value.ToString();
        }
    }
}
