/// <summary>
/// How a request to the game server is authorized: the session id from the last login, the
/// Facebook access token, or the game token itself.
/// </summary>
public enum GameServerAuthType
{
    Session,
    Facebook,
    Bearer
}
