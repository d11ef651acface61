/// <summary>
/// A game server account: the id and token it was registered with and, while linked, the session
/// of the last login. It also carries the save requests being uploaded for it.
/// </summary>
public class GameServerAccount : IGameServerCredentials
{
    private string _session;

    /// <summary>
    /// An account built with a session is linked at once; without one it waits for a login.
    /// </summary>
    public GameServerAccount(string id, string token, string session)
    {
        Id = id;
        Token = token;
        _session = session;
        LinkingState = string.IsNullOrEmpty(session) ? AccountLinkingState.Unlinked : AccountLinkingState.Linked;
    }

    public string Id { get; private set; }

    public string Token { get; private set; }

    public AccountLinkingState LinkingState { get; private set; }

    /// <summary>
    /// Date of the server save this device last agreed with. Null until a save was loaded or
    /// uploaded in this run.
    /// </summary>
    public string SaveDate { get; set; }

    public SaveRequest InProgressSaveRequestBody { get; set; }

    /// <summary>
    /// The newest save asked for while another upload was in flight; it goes out after that one.
    /// </summary>
    public SaveRequest DelayedSaveRequestBody { get; set; }

    public void StartLinking()
    {
        LinkingState = AccountLinkingState.Linking;
    }

    public void SetLinked(string session)
    {
        _session = session;
        LinkingState = AccountLinkingState.Linked;
    }

    /// <summary>
    /// Drops the session, so requests that need one are not sent until the next login.
    /// </summary>
    public void Unlink()
    {
        _session = null;
        LinkingState = AccountLinkingState.Unlinked;
    }

    /// <summary>
    /// True once the local and the server save have been reconciled for this account.
    /// </summary>
    public bool IsSynchronized()
    {
        return !string.IsNullOrEmpty(SaveDate);
    }

    public bool IsAuthorized(GameServerAuthType authType)
    {
        switch (authType)
        {
            case GameServerAuthType.Session:
                return LinkingState == AccountLinkingState.Linked && !string.IsNullOrEmpty(_session);
            case GameServerAuthType.Facebook:
                return FacebookActions.IsFacebookLoggedIn();
            default:
                return !string.IsNullOrEmpty(Token);
        }
    }

    /// <summary>
    /// Example header values: "Session abc", "Facebook EAAB...", "Bearer 5f3c...".
    /// </summary>
    public string GetAuthorizationString(GameServerAuthType authType)
    {
        switch (authType)
        {
            case GameServerAuthType.Session:
                return "Session " + _session;
            case GameServerAuthType.Facebook:
                return "Facebook " + FacebookActions.GetAccessToken();
            default:
                return "Bearer " + Token;
        }
    }
}
