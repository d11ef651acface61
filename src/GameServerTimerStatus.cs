/// <summary>
/// How far a server time can be trusted, least to most.
/// </summary>
public enum GameServerTimerStatus
{
    NotConnected,
    NotReliable,
    Reliable
}
