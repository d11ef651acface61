/*
 * Builds one store mini pack per entry of the offer JSON's packs array, each given this offer as
 * its owner. The old and new price texts are sums over those packs, formatted in the first pack's
 * currency, and Use buys the packs one at a time in list order.
 */
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;

/// <summary>
/// A group of store products shown together ("packs"), each bought on its own.
/// </summary>
public class CombinedSpecialOffer : SpecialOffer
{
    public List<ISpecialOffer> miniPacks = new List<ISpecialOffer>();

    protected override void InitByJSON(JSONNode json)
    {
        base.InitByJSON(json);
        JSONArray packs = json["packs"].AsArray;
        for (int i = 0; i < packs.Count; i++)
        {
            miniPacks.Add(new StoreSpecialOfferMiniPack(this, packs[i]));
        }
    }

    public override string GetLocalizedOldPriceText()
    {
        return StoreSpecialOffer.FormatPrice(OldPrice(), GetCurrency());
    }

    public override string GetLocalizedNewPriceText()
    {
        return StoreSpecialOffer.FormatPrice(NewPrice(), GetCurrency());
    }

    private float OldPrice()
    {
        return Packs().Sum(x => x.GetOldPrice());
    }

    private float NewPrice()
    {
        return Packs().Sum(x => x.GetNewPrice());
    }

    private string GetCurrency()
    {
        StoreSpecialOfferMiniPack pack = Packs().FirstOrDefault();
        // With no store packs the text uses USD; otherwise the first pack's currency labels the
        // whole sum, so packs of 1.99 and 2.99 show a new price of 4.98.
        return pack != null ? pack.GetCurrency() : "USD";
    }

    private IEnumerable<StoreSpecialOfferMiniPack> Packs()
    {
        // OfType drops null entries and entries that are not store mini packs, so they add nothing
        // to the prices.
        return miniPacks.OfType<StoreSpecialOfferMiniPack>();
    }

    /// <summary>
    /// Buys the first pack not bought yet; with every pack bought nothing happens.
    /// </summary>
    public override void Use()
    {
        for (int i = 0; i < miniPacks.Count; i++)
        {
            var pack = miniPacks[i] as StoreSpecialOfferMiniPack;
            if (pack != null && !pack.IsPurchased())
            {
                pack.Use();
                return;
            }
        }
    }
}
