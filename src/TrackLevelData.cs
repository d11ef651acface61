/*
 * A plain data holder for one level attempt: it has only public fields, and nothing here reads or
 * checks them. The collections start empty rather than null, so code that fills them can add
 * entries directly. Every value stays at its default until the filling code sets it.
 */
using System;
using System.Collections.Generic;
using Match3Engine;

/// <summary>
/// One match-3 level attempt, filled by Match3AnalyiticsController: the level, how it went, what
/// was used, bought and collected. Dictionaries are keyed by booster, bomb radius, fruit number or
/// (int)SoftCurrencyType.
/// </summary>
public class TrackLevelData
{
    public int bundleVersion;
    public int levelVersion;
    public DateTime levelDate;
    public bool isABLevel;
    public string ABGroupName;
    public int ABVariant;

    public Match3Type type;
    public string key;
    public int levelId;
    public int typeId;
    public bool isTutorial;
    public int levelAttemptsCount;

    public List<CollectingTask> goals = new List<CollectingTask>();
    public float finishRate;

    public int movesTotal;
    public int movesSpent;
    public int movesAdded;
    public int stepPurchases;
    public int lizzardPurchases;

    public int x_booster_count;
    public float x_booster_speed;
    public float x_booster_fill_count;

    /// <summary>
    /// These three flags are independent; nothing here keeps exactly one of them set.
    /// </summary>
    public bool completed;
    public bool failed;
    public bool exit;

    /// <summary>
    /// Used and bought are counted separately, so the same booster may appear in both.
    /// </summary>
    public Dictionary<BoosterType, int> boosterUsed = new Dictionary<BoosterType, int>();
    public Dictionary<BoosterType, int> boosterBought = new Dictionary<BoosterType, int>();
    /// <summary>
    /// The key is the bomb radius, and the value is how many such bombs occurred.
    /// </summary>
    public Dictionary<int, int> bombs = new Dictionary<int, int>();
    public bool noobBoosterUsed;
    public bool noobBoosterBought;

    public int coinsSpent;
    public int goldValue;
    /// <summary>
    /// The key is (int)SoftCurrencyType, and the value is the amount received.
    /// </summary>
    public Dictionary<int, int> currencyReceived = new Dictionary<int, int>();

    public bool newDepositor;
    public bool isDepositor;
    public int depositsCount;
    public float gross;

    public Dictionary<int, int> tilesRatio = new Dictionary<int, int>();
    public int tournament_scores;
}
