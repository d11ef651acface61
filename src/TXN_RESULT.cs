/// <summary>
/// Outcome of a store transaction. The numeric value is sent to the backoffice as the transaction
/// status id.
/// </summary>
public enum TXN_RESULT
{
    Pending = 0,
    Authorized = 1,
    Canceled = 2,
    Failed = 3,
    Refused = 4,
    Error = 5,
}
