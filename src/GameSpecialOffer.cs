using SimpleJSON;
using UnityEngine;

/// <summary>
/// An offer paid with coins ("price"); a price of 0 makes it a free gift.
/// </summary>
public class GameSpecialOffer : SpecialOffer
{
    private const string FREE = "SpecialOffer.Free";

    public int Price { get; private set; }

    protected override void InitByJSON(JSONNode json)
    {
        base.InitByJSON(json);
        Price = json["price"].AsInt;
    }

    /// <summary>
    /// The rewards are granted only when the coins could be spent.
    /// </summary>
    public override void Use()
    {
        if (Price > 0 && !MonoSingleton<GameController>.Instance.TrySpendCoins(Price))
        {
            return;
        }
        RewardsList.ReceiveAllRewards();
    }

    /// <summary>
    /// The price before the discount, e.g. 70 coins at 30% give "100".
    /// </summary>
    public override string GetLocalizedOldPriceText()
    {
        int oldPrice = Percent > 0 && Percent < 100 ? Mathf.RoundToInt(Price * 100f / (100 - Percent)) : Price;
        return oldPrice.ToString();
    }

    public override string GetLocalizedNewPriceText()
    {
        return Price == 0 ? Language.Get(FREE, "Common") : Price.ToString();
    }
}
