/// <summary>
/// The side of the game screen where an event's notification icon sits.
/// </summary>
public enum NotificationAnchor
{
    Left,
    Right
}
