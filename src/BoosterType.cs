/// <summary>
/// ProgressData keeps one counter per member, indexed by the numeric value, so the values run from
/// 0 without gaps.
/// </summary>
public enum BoosterType
{
    TwoBombs = 0,
    Lightning = 1,
    DynamiteAndLightning = 2,
    Hammer = 3,
    OrangeLighting = 4,
    Bomb = 5,
    Dynamite = 6,
    Warhead = 7
}
