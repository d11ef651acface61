/// <summary>
/// What a dialogue object is told to do; the action value names the animation state to play.
/// </summary>
public enum DialogueObjectActionType
{
    Show,
    Hide,
    Animation
}
