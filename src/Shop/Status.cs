namespace Shop
{
    /// <summary>
    /// State of a shop item or a building skin. The value is saved.
    /// </summary>
    public enum Status
    {
        locked = 0,
        unlocked = 1,
        bought = 2,
    }
}
