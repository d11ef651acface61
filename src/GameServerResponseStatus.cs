/// <summary>
/// Status of a game server reply, read from its raw "status" by BaseServerResponce.
/// </summary>
public enum GameServerResponseStatus
{
    Ok,
    GameError,
    ServerError
}
