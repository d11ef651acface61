namespace Match3Engine
{
    /// <summary>
    /// Goal ids of items that are not chips themselves.
    /// </summary>
    public enum CollectItemType
    {
        BerryFromBush = 13,
        Lawnmower = 29
    }
}
