/// <summary>
/// User action of an offline event; GameServerOfflineEvent.type gives its wire name.
/// </summary>
public enum GameServerOfflineEventType
{
    Connect,
    Login,
    SetLevel,
    Disconnect,
    SendTransaction,
    TransactionResult,
    ProgressStart,
    ProgressFinish,
    ProductMovements,
    UserProfile
}
