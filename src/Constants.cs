using System;
using Match3Engine;
using UnityEngine;

/// <summary>
/// Fixed keys and values: PlayerPrefs keys, bomb effects and blast patterns, and goal texts.
/// </summary>
public static class Constants
{
    /// <summary>
    /// Set to 1 when the player turned push notifications off, 0 when on; missing until a choice.
    /// </summary>
    public const string PushDisableKey = "PlayerPrefs.PushDisable";

    private const string GameIdKey = "PlayerPrefs.GameId";
    private const string GameTokenKey = "PlayerPrefs.GameToken";

    /// <summary>
    /// Pool names of the crush effect of a bomb, by blast radius.
    /// </summary>
    public static readonly string[] BombCrushEffects = { "BombCrushR0", "BombCrushR1", "BombCrushR2", "BombCrushR3" };

    /// <summary>
    /// Pool names of the blot a bomb leaves, by blast radius; as long as BombCrushEffects.
    /// </summary>
    public static readonly string[] BombBlotEffects = { "BombBlotR0", "BombBlotR1", "BombBlotR2", "BombBlotR3" };

    /// <summary>
    /// Sound of a bomb blast, by radius 0 to 3.
    /// </summary>
    public static readonly string[] BombCrushSounds = { "BombCrushR0", "BombCrushR1", "BombCrushR2", "BombCrushR3" };

    /// <summary>
    /// Goal ids of the level tasks: the colours by their chip colour, the nut, jam and photo goals
    /// by the chip type they collect.
    /// </summary>
    public enum ChipType
    {
        Cherry = 0,
        Apple = 1,
        Bilberry = 2,
        Lemon = 3,
        Grape = 4,
        Raspberry = 5,
        Nut = (int)Match3Engine.ChipType.Nut,
        Water = 10,
        Jam = (int)Match3Engine.ChipType.SpiderJam,
        PhotoPart = (int)Match3Engine.ChipType.Fragment11
    }

    /// <summary>
    /// PlayerPrefs key of the game server account id. Each server environment other than
    /// production keeps its own account.
    /// </summary>
    public static string GetKeyGameId()
    {
        return GameIdKey + GetEnvironmentSuffix();
    }

    public static string GetKeyGameToken()
    {
        return GameTokenKey + GetEnvironmentSuffix();
    }

    /// <summary>
    /// Localization key of a level goal, "Collect" and the goal's name: id 1 gives "CollectApple".
    /// </summary>
    public static string GetLocalizationString(int id)
    {
        if (Enum.IsDefined(typeof(ChipType), id))
        {
            return "Collect" + (ChipType)id;
        }
        return "Collect" + (Match3Engine.ChipType)id;
    }

    /// <summary>
    /// Coins a chip gives when it goes off after the level is won: a bomb one per blast radius
    /// step, anything else one.
    /// </summary>
    public static int GetCoinsByChip(MonoBehaviour chip)
    {
        Bomb bomb = chip as Bomb;
        return bomb != null ? bomb.Radius + 1 : 1;
    }

    /// <summary>
    /// Offsets (x, y) of the slots a blast of the radius destroys: every slot at most radius + 1
    /// steps away along the grid, the bomb's own slot included. Radius 0 is a plus of five slots.
    /// </summary>
    public static int[,] GetExplosionMap(int radius)
    {
        return GetDiamond(0, radius + 1);
    }

    /// <summary>
    /// Offsets of the slots that only shake from a blast: the ring one step outside the explosion
    /// map.
    /// </summary>
    public static int[,] GetImpulseMap(int radius)
    {
        return GetDiamond(radius + 2, radius + 2);
    }

    private static int[,] GetDiamond(int minDistance, int maxDistance)
    {
        int count = 0;
        for (int x = -maxDistance; x <= maxDistance; x++)
        {
            for (int y = -maxDistance; y <= maxDistance; y++)
            {
                int distance = Math.Abs(x) + Math.Abs(y);
                if (distance >= minDistance && distance <= maxDistance)
                {
                    count++;
                }
            }
        }

        int[,] map = new int[count, 2];
        int index = 0;
        for (int x = -maxDistance; x <= maxDistance; x++)
        {
            for (int y = -maxDistance; y <= maxDistance; y++)
            {
                int distance = Math.Abs(x) + Math.Abs(y);
                if (distance >= minDistance && distance <= maxDistance)
                {
                    map[index, 0] = x;
                    map[index, 1] = y;
                    index++;
                }
            }
        }
        return map;
    }

    private static string GetEnvironmentSuffix()
    {
        GeneralSettings settings = ResourceManager.GetGeneralSettings();
        if (settings.environment == GeneralSettings.Environment.Production)
        {
            return string.Empty;
        }
        return "." + settings.environment;
    }
}
