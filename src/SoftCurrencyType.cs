/// <summary>
/// In-game currencies. The numeric values are stored in saves and settings, and an event that names
/// no currency reads as Stars (0).
/// </summary>
public enum SoftCurrencyType
{
    Stars = 0,
    Coins = 1,
    Materials = 2
}
