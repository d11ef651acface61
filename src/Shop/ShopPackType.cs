namespace Shop
{
    /// <summary>
    /// Kind of a shop pack; its name keys the pack's texts.
    /// </summary>
    public enum ShopPackType
    {
        Buildings = 0,
    }
}
