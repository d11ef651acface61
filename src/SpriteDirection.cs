/// <summary>
/// The direction a sprite is drawn facing, named like the straight sides of a slot.
/// </summary>
public enum SpriteDirection
{
    Top,
    Bottom,
    Left,
    Right
}
