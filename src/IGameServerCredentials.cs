/// <summary>
/// Something that can sign a game server request with the Authorization header.
/// </summary>
public interface IGameServerCredentials
{
    bool IsAuthorized(GameServerAuthType authType);

    string GetAuthorizationString(GameServerAuthType authType);
}
