/// <summary>
/// A login that recovered another account than the local one: its save is the one compared.
/// </summary>
public class AccountsConflictCase : ConflictCase
{
    public GameServerAccount conflictAccount;

    /// <summary>
    /// The service that led to the other account ("facebook", "gplay", "gamecenter").
    /// </summary>
    public string reason;

    public override GameServerAccount GetSyncAccount()
    {
        return conflictAccount;
    }
}
