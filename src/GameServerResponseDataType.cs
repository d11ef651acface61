/// <summary>
/// Shape of the payload a Facebook request to the game server answers with.
/// </summary>
public enum GameServerResponseDataType
{
    JSONClass
}
