/// <summary>
/// Life of a Facebook payment: granted on the client, then reported to the server, then confirmed
/// by it.
/// </summary>
public enum FBPaymentStatus
{
    ConsumedOnClient = 0,
    WaitingForServer = 1,
    ConsumedOnServer = 2,
}
