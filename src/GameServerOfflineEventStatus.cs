/// <summary>
/// Local send state of an offline event: Waiting until it goes out in a pack, Sent while that
/// pack is in flight.
/// </summary>
public enum GameServerOfflineEventStatus
{
    Waiting,
    Sent
}
