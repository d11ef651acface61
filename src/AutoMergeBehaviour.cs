/// <summary>
/// Whether saves whose level and coins match are kept local without asking the player.
/// </summary>
public enum AutoMergeBehaviour
{
    Enabled,
    Disabled
}
