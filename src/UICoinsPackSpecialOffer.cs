/*
 * Extends the special offer popup to also show the amount of the offer's coins reward, written
 * after the base elements update.
 */
using UnityEngine;
using TMPro;

public class UICoinsPackSpecialOffer : UISpecialOfferPopup
{
    [SerializeField]
    private TMP_Text _coinsTextElement;

    public override void UpdateElements()
    {
        base.UpdateElements();

        var reward = _specialOffer.RewardsList.GetCoinsReward();
        _coinsTextElement.text = reward.GetAmount().ToString();
    }
}
