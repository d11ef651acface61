/// <summary>
/// How a special offer is paid for: real money (Hard), in-game coins (GameMoney) or as part of a
/// combined offer (Group). None is any other "type" value.
/// </summary>
public enum CurrencyType
{
    None,
    Hard,
    GameMoney,
    Group
}
