using Match3Engine;
using UnityEngine;

/// <summary>
/// What the screenshot bot captures: levels minLevel up to, not including, maxLevel of one match-3
/// type, saved to the file path format with the level in {0}. A randomSeed of -1 keeps Random
/// unseeded.
/// </summary>
public class ScreenshotBotSettings : ScriptableObject
{
    public Match3Type match3Type;
    public string match3TypeKey;
    public int minLevel = 1;
    public int maxLevel = 2;
    public int randomSeed = -1;
    public string path = "level_{0}.png";
}
