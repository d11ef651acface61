using System;

/// <summary>
/// One save conflict on its way through SavesConflictResolver: the account, both saves once
/// loaded, how to decide and whom to tell.
/// </summary>
public class ConflictCase
{
    public GameServerAccount account;
    public Action<ResolveResult> callback;
    public BaseResolverBehaviour behaviour;
    public SaveUserData localState;
    public SaveResponce serverSave;

    /// <summary>
    /// Set for the check right after login, where a save this device wrote itself is kept.
    /// </summary>
    public bool IsInitialConflictCase;

    /// <summary>
    /// The account whose server save is compared with the local one.
    /// </summary>
    public virtual GameServerAccount GetSyncAccount()
    {
        return account;
    }
}
