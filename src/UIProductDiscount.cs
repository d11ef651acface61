/*
 * Fills three labels from a special offer: the discount percentage, where Percent 30 shows "-30%",
 * and the localized old and new prices.
 */
using Stores;
using UnityEngine;
using UnityEngine.Purchasing;
using TMPro;
using UnityEngine.UI;

public class UIProductDiscount : MonoBehaviour
{
    [SerializeField] private TMP_Text _discountTextElement;
    [SerializeField] private TMP_Text _oldPriceTextElement;
    [SerializeField] private TMP_Text _newPriceTextElement;

    public void SetDiscount(SpecialOffer specialOffer)
    {
        _discountTextElement.text = string.Format("-{0}%", specialOffer.Percent);
        _oldPriceTextElement.text = specialOffer.GetLocalizedOldPriceText();
        _newPriceTextElement.text = specialOffer.GetLocalizedNewPriceText();
    }
}
