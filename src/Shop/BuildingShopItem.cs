namespace Shop
{
    /// <summary>
    /// A skin of a zoo building sold in the shop; once bought, the building offers the skin in
    /// its customization.
    /// </summary>
    public class BuildingShopItem : ShopItem
    {
        public string buildingName;
        public string skinName;
    }
}
