/// <summary>
/// Backoffice movement source type under which a resource moves between players.
/// </summary>
public enum GameResourceTypes
{
    Lives = AnalyticsConstants.GS_MOVEMENT_SOURCE_TYPE_FRIENDS_EXCHANGE
}
