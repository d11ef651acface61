/// <summary>
/// Unlinked until a login starts, Linking while it runs, Linked once the server gave a session.
/// </summary>
public enum AccountLinkingState
{
    Unlinked,
    Linking,
    Linked
}
