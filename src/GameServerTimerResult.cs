/// <summary>
/// Server time in seconds, and how far it can be trusted.
/// </summary>
public class GameServerTimerResult
{
    public GameServerTimerStatus status;
    public int value;
}
