/// <summary>
/// Icons a character's bubble can show; each name is a sprite in commonresources UI/BubbleIcons.
/// </summary>
public enum Icon
{
    Heart,
    Coin,
    Star,
    Food,
    Water,
    Ball,
    Music,
    Question,
    Exclamation
}
