using UnityEngine;

/// <summary>
/// Per-level booster settings of the settings bundle. GameController loads and keeps the pack at
/// start.
/// </summary>
public class LevelBoostersSettingsPack : ScriptableObject
{
}
