using System.Collections.Generic;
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
