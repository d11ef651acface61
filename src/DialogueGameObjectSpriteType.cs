/// <summary>
/// Kind of picture given with a new character image to a dialogue object.
/// </summary>
public enum DialogueGameObjectSpriteType
{
    DefaultSprite,
    BackSprite
}
