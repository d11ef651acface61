/// <summary>
/// Inbox row of an in-game gift: no sender picture to load, the row names the gift's product count.
/// </summary>
public class UIGiftRequestItem : UIRequestItem
{
    protected override void OnOriginSet()
    {
        int count = 0;
        var pack = MonoSingleton<GameController>.Instance.ProductPackStorage.GetPack(Origin.Pack);
        if (pack != null)
        {
            var products = pack.GetBaseProducts();
            if (products != null && Origin.Index >= 0 && Origin.Index < products.Count)
            {
                count = products[Origin.Index].Count;
            }
        }
        NameTextElement.text = string.Format(Language.Get("LivesInbox.IngameGiftName", "Facebook"), count);
        OperationTextElement.text = Language.Get("LivesInbox.ItemAcceptLabel", "Facebook");
    }
}
