using TMPro;
using UnityEngine;

/// <summary>
/// One reward in an offer popup: its icon comes with the prefab, the amount is set here.
/// </summary>
public class UISpecialOfferReward : MonoBehaviour
{
    public TMP_Text amountText;

    public void SetAmount(int amount)
    {
        if (amountText != null)
        {
            amountText.text = amount.ToString();
        }
    }
}
