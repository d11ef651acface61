/*
 * Turns game events into DevToDev custom events. Each public method builds a dictionary keyed by
 * AnalyticsConstants, often with shared helpers for level, coin, Facebook and lives data, then
 * hands it to Send, which adds the player id and passes it to DevToDevAnalyticsSystem. Some
 * methods also reach other systems. Level finish and abort go on to the backoffice controller,
 * coins spent add to the progress tally, and tutorial steps and Facebook logins notify
 * CyleTraController. Keys set with Add throw on a duplicate, while keys set by index silently
 * overwrite an earlier value.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core;
using CyleTra;
using Match3Engine;
using UnityEngine;

/// <summary>
/// The game's analytics events. Each Track call becomes a DevToDev custom event whose parameters
/// use the keys of AnalyticsConstants; level results also go to the backoffice, and Facebook
/// logins and tutorial steps to the CyleTra milestones.
/// </summary>
public class AnalyticsController : MonoSingleton<AnalyticsController>
{
    /// <summary>
    /// These strings are the event names DevToDev receives; each public method below uses one of
    /// them.
    /// </summary>
    private const string EVENT_GAME_LOADED = "game_loaded";
    private const string EVENT_BALANCE = "balance";
    private const string EVENT_LEVEL_START = "level_start";
    private const string EVENT_LEVEL_FINISH = "level_finish";
    private const string EVENT_LEVEL_ABORT = "level_abort";
    private const string EVENT_COINS_SPENT = "coins_spent";
    private const string EVENT_COINS_RECEIVED = "coins_received";
    private const string EVENT_GOLD_BALANCE = "gold_balance";
    private const string EVENT_GOLD_SPEND = "gold_spend";
    private const string EVENT_BUSINESS = "business";
    private const string EVENT_DAILY_BONUS = "daily_bonus";
    private const string EVENT_TUTORIAL = "tutorial";
    private const string EVENT_TOURNAMENT = "tournament";
    private const string EVENT_TOURNAMENT_RESULT = "tournament_result";
    private const string EVENT_TOURNAMENT_CLICK = "tournament_click";
    private const string EVENT_TOURNAMENT_TUTORIAL = "tournament_tutorial";
    private const string EVENT_FB_CONNECT = "fb_connect";
    private const string EVENT_FB_DISCONNECT = "fb_disconnect";
    private const string EVENT_INVITE_FRIENDS = "invite_friends";
    private const string EVENT_ASK_LIVES = "ask_lives";
    private const string EVENT_SEND_LIVES = "send_lives";
    private const string EVENT_UNSYNC = "unsync";
    private const string EVENT_RATE_APP = "rate_app";

    /// <summary>
    /// The build number and major bundle version come from the general settings, and the system
    /// language is sent as its enum name.
    /// </summary>
    public void TrackGameLoaded(int match3Level)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { AnalyticsConstants.PARAM_LEVEL_ID, match3Level },
            { AnalyticsConstants.PARAM_BUILD_VERSION, ResourceManager.GetGeneralSettings().GetBuildNumber() },
            { AnalyticsConstants.PARAM_MAJOR_BUNDLE_VERSION, ResourceManager.GetGeneralSettings().MajorBundleVersionInt },
            { AnalyticsConstants.PARAM_SYSTEM_LANGUAGE, Language.CurrentLanguage().ToString() }
        };
        Send(EVENT_GAME_LOADED, parameters);
    }

    public void TrackBalance(TrackBalanceData data)
    {
        // Each currency and each booster gets its own key after these two fixed ones; a null
        // dictionary adds no keys.
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { AnalyticsConstants.PARAM_IS_DEPOSITOR, data.isDepositor },
            { AnalyticsConstants.PARAM_FRIENDS, data.totalFriendsCount }
        };
        AddCurrencies(parameters, AnalyticsConstants.PARAM_CURRENCY_BALANCE, data.currency);
        AddBoosters(parameters, AnalyticsConstants.PARAM_BOOSTER, data.booster);
        Send(EVENT_BALANCE, parameters);
    }

    public void TrackLevelLoaded(TrackLevelData data)
    {
        // Starts from the shared level keys, so the two keys added next must differ from them or
        // Add throws.
        Dictionary<string, object> parameters = GetLevelParameters(data);
        parameters.Add(AnalyticsConstants.PARAM_STEPS_LIMIT, data.movesTotal);
        // AddTilesRatio has no null check, so a null tilesRatio throws here.
        AddTilesRatio(parameters, data.tilesRatio);
        Send(EVENT_LEVEL_START, parameters);
    }

    /// <summary>
    /// Also reports the level's end to the backoffice.
    /// </summary>
    public void TrackLevelComplete(TrackLevelData data)
    {
        // Every Add below throws ArgumentException if GetLevelParameters already set that key, so
        // a new key must not reuse one of those constants.
        Dictionary<string, object> parameters = GetLevelParameters(data);
        parameters.Add(AnalyticsConstants.PARAM_COMPLETED, data.completed);
        // Exit takes priority over the result: exit true with completed true still reports "exit";
        // only without exit does completed pick "win" or "lose".
        parameters.Add(AnalyticsConstants.PARAM_COMPLETED_TYPE, data.exit ? "exit" : (data.completed ? "win" : "lose"));
        parameters.Add(AnalyticsConstants.PARAM_STEPS_LIMIT, data.movesTotal);
        // Moves left over are the limit plus the moves added minus those spent; for example 20 + 5
        // - 22 gives 3.
        parameters.Add(AnalyticsConstants.PARAM_UNUSED_STEPS, data.movesTotal + data.movesAdded - data.movesSpent);
        parameters.Add(AnalyticsConstants.PARAM_AD_STEPS, data.stepPurchases);
        parameters.Add(AnalyticsConstants.PARAM_X_BOOSTER, data.x_booster_count);
        parameters.Add(AnalyticsConstants.PARAM_X_BOOSTER_SPEED, data.x_booster_speed);
        parameters.Add(AnalyticsConstants.PARAM_GOLD_VALUE, data.goldValue);
        parameters.Add(AnalyticsConstants.PARAM_COINS_SPENT, data.coinsSpent);
        parameters.Add(AnalyticsConstants.PARAM_LEVEL_DEPOSITS, data.depositsCount);
        parameters.Add(AnalyticsConstants.PARAM_NEW_DEPOSITOR, data.newDepositor);
        parameters.Add(AnalyticsConstants.PARAM_IS_DEPOSITOR, data.isDepositor);
        parameters.Add(AnalyticsConstants.PARAM_GROSS, data.gross);
        parameters.Add(AnalyticsConstants.PARAM_NOOB_HELP_BOUGHT_COUNT, data.noobBoosterBought);
        parameters.Add(AnalyticsConstants.PARAM_SCORE_RECEIVED, data.tournament_scores);

        // Goals are numbered from 1: the first goal's count goes under PARAM_GOAL formatted with
        // 1, the second with 2, and so on.
        for (int i = 0; i < data.goals.Count; i++)
        {
            parameters[string.Format(AnalyticsConstants.PARAM_GOAL, i + 1)] = data.goals[i].Collected;
        }
        // Used and bought boosters share the same id scheme but use different formats, so their
        // keys stay apart; null dictionaries are skipped.
        AddBoosters(parameters, AnalyticsConstants.PARAM_BOOSTER, data.boosterUsed);
        AddBoosters(parameters, AnalyticsConstants.PARAM_BOOSTER_ADD, data.boosterBought);
        AddCurrencies(parameters, AnalyticsConstants.PARAM_CURR_RECEIVED, data.currencyReceived);
        Send(EVENT_LEVEL_FINISH, parameters);

        // Runs after the DevToDev event and receives the same data object.
        MonoSingleton<BraredexBackofficeAnalyticsController>.Instance.ProgressFinish(DataModel.RequestParameter.ProgressType.Level, data);
    }

    /// <summary>
    /// The previous session ended inside a level: the last level started is reported as aborted.
    /// </summary>
    public void TrackLevelAbort()
    {
        // The last level is read from the backoffice controller, which is also what is told of the
        // abort below.
        LevelCondition lastLevel = MonoSingleton<BraredexBackofficeAnalyticsController>.Instance.GetLastLevel();
        // Only type, key, level and the exit flag are set; every other field keeps its default. So
        // GetLevelParameters sends an empty category for the null key and PARAM_NONE as the A/B
        // group.
        TrackLevelData data = new TrackLevelData
        {
            type = lastLevel.match3Type,
            key = lastLevel.match3TypeKey,
            levelId = lastLevel.match3Level,
            exit = true
        };

        Send(EVENT_LEVEL_ABORT, GetLevelParameters(data));
        MonoSingleton<BraredexBackofficeAnalyticsController>.Instance.ProgressFinishAbort(data);
    }

    /// <summary>
    /// Coins spent also count towards the day's spending that GoldSpend reports.
    /// </summary>
    public void TrackCoinsSpent(int amount, TrackCoinsData data)
    {
        // The amount is added to the stored progress tally before the event is sent.
        MonoSingleton<StorageController>.Instance.Progress.SpendDevToDevCoins(amount);
        Send(EVENT_COINS_SPENT, GetCoinsParameters(amount, data));
    }

    public void TrackCoinsReceived(int amount, TrackCoinsData data)
    {
        Send(EVENT_COINS_RECEIVED, GetCoinsParameters(amount, data));
    }

    /// <summary>
    /// Once a day: the coins the player holds.
    /// </summary>
    public void GoldBalance(int coins, DateTime date)
    {
        // The day is sent as year-month-day with a four-digit year and two-digit month and day.
        Send(EVENT_GOLD_BALANCE, new Dictionary<string, object>
        {
            { AnalyticsConstants.PARAM_COINS_BALANCE, coins },
            { AnalyticsConstants.PARAM_DAY, date.ToString("yyyy-MM-dd") }
        });
    }

    /// <summary>
    /// Once a day: the coins spent since the last report.
    /// </summary>
    public void GoldSpend(int coinsSpent, DateTime date)
    {
        // Same day format as GoldBalance; coinsSpent is passed in by the caller.
        Send(EVENT_GOLD_SPEND, new Dictionary<string, object>
        {
            { AnalyticsConstants.PARAM_SPENT, coinsSpent },
            { AnalyticsConstants.PARAM_DAY, date.ToString("yyyy-MM-dd") }
        });
    }

    public void TrackBusiness(TrackBusinessData data)
    {
        // The business id is sent as the name that GetBusinessName gives it, not as a raw number.
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { AnalyticsConstants.PARAM_BUSINESS_ID, AnalyticsConstants.GetBusinessName(data.businessId) },
            { AnalyticsConstants.PARAM_ACTION_ID, data.actionId },
            { AnalyticsConstants.PARAM_BUSINESS_ITEM_LEVEL, data.level }
        };
        AddCurrencies(parameters, AnalyticsConstants.PARAM_CURRENCY_SPENT, data.currencySpent);
        // Adds the player's current main and materials levels; this runs after the currencies, so
        // it would overwrite a currency key with the same name.
        AddLevels(parameters);
        Send(EVENT_BUSINESS, parameters);
    }

    public void TrackDailyBonus(TrackDailyBonus data)
    {
        // Only the bonus day and the current levels are sent.
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { AnalyticsConstants.PARAM_DAY, data.day }
        };
        AddLevels(parameters);
        Send(EVENT_DAILY_BONUS, parameters);
    }

    /// <summary>
    /// A step of a tutorial; completed tutorials are also CyleTra milestones.
    /// </summary>
    public void TutorialStep(string stepId)
    {
        // The step id is passed through unchanged as the tutorial step parameter.
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { AnalyticsConstants.PARAM_TUTORIAL_STEP_ID, stepId }
        };
        AddLevels(parameters);
        Send(EVENT_TUTORIAL, parameters);

        // Called on every step, not only the last one; which steps count is left to
        // CyleTraController.
        MonoSingleton<CyleTraController>.Instance.TrackTutorialCompletedEvents();
    }

    public void TrackTournamentTutorSeq(int stepId)
    {
        // Unlike TutorialStep, this event carries only the numeric step and the player id, with no
        // level keys.
        Send(EVENT_TOURNAMENT_TUTORIAL, new Dictionary<string, object>
        {
            { AnalyticsConstants.PARAM_TUTORIAL_STEP_ID, stepId }
        });
    }

    /// <summary>
    /// Scores a level added to the running tournaments.
    /// </summary>
    public void TrackTournament(TrackTournamentData data)
    {
        // Null A/B group names and category keys become empty strings, so no parameter value is
        // null.
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { AnalyticsConstants.PARAM_BUNDLE_VERSION, data.bundleVersion },
            { AnalyticsConstants.PARAM_LEVEL_VERSION, data.levelVersion },
            { AnalyticsConstants.PARAM_AB_GROUP, data.ABGroupName ?? string.Empty },
            { AnalyticsConstants.PARAM_IS_TUTORIAL, data.isTutorial },
            { AnalyticsConstants.PARAM_TYPE, data.type.ToString() },
            { AnalyticsConstants.PARAM_CATEGORY_ID, data.key ?? string.Empty },
            { AnalyticsConstants.PARAM_LEVEL_ID, data.levelId },
            { AnalyticsConstants.PARAM_SCORE_RECEIVED, data.score_rec },
            { AnalyticsConstants.PARAM_IS_DEPOSITOR, data.isDepositor }
        };
        // Adds the three group ids, scores and rankings, overwriting any key already set with the
        // same name.
        AddTournamentGroups(parameters, data);
        Send(EVENT_TOURNAMENT, parameters);
    }

    /// <summary>
    /// A finished tournament and what the player won in it.
    /// </summary>
    public void TrackTournamentResults(TrackTournamentData data)
    {
        // Null reward ids are sent as empty strings.
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { AnalyticsConstants.PARAM_LEVEL_ID, data.levelId },
            { AnalyticsConstants.PARAM_LEVEL_MAT_ID, data.levelMatId },
            { AnalyticsConstants.PARAM_TOUR_FIN_D, data.tour_fin_d },
            { AnalyticsConstants.PARAM_TOUR_FIN_W, data.tour_fin_w },
            { AnalyticsConstants.PARAM_TOUR_FIN_M, data.tour_fin_m },
            { AnalyticsConstants.PARAM_REWARD_ID_D, data.reward_id_d ?? string.Empty },
            { AnalyticsConstants.PARAM_REWARD_ID_W, data.reward_id_w ?? string.Empty },
            { AnalyticsConstants.PARAM_REWARD_ID_M, data.reward_id_m ?? string.Empty },
            { AnalyticsConstants.PARAM_IS_DEPOSITOR, data.isDepositor }
        };
        AddTournamentGroups(parameters, data);
        Send(EVENT_TOURNAMENT_RESULT, parameters);
    }

    /// <summary>
    /// The player opened the tournament leaderboard or its hint.
    /// </summary>
    public void TrackTournamentClickOn(TrackTournamentData data)
    {
        // No group, score or depositor keys here, only the click flags and the two level ids.
        Send(EVENT_TOURNAMENT_CLICK, new Dictionary<string, object>
        {
            { AnalyticsConstants.PARAM_TOUR_LEADERBOARD, data.tour_leaderb },
            { AnalyticsConstants.PARAM_TOUR_HINT, data.hint },
            { AnalyticsConstants.PARAM_LEVEL_ID, data.levelId },
            { AnalyticsConstants.PARAM_LEVEL_MAT_ID, data.levelMatId }
        });
    }

    /// <summary>
    /// Facebook logins are also CyleTra milestones.
    /// </summary>
    public void TrackConnectToFacebook(int level, int materialsLevel)
    {
        // The CyleTra milestone is tracked after the DevToDev event is sent.
        Send(EVENT_FB_CONNECT, GetFacebookParameters(level, materialsLevel));
        MonoSingleton<CyleTraController>.Instance.TrackFacebookLoginEvents();
    }

    public void TrackDisconnectFacebook(int level, int materialsLevel)
    {
        // Sends the same parameters as a connect but does not notify CyleTra.
        Send(EVENT_FB_DISCONNECT, GetFacebookParameters(level, materialsLevel));
    }

    public void TrackInviteFriends(TrackInviteData data)
    {
        // The friends parameter holds the selected count here, while TrackBalance puts the total
        // friend count under the same key.
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { AnalyticsConstants.PARAM_FRIENDS, data.selectedFriendsCount },
            { AnalyticsConstants.PARAM_LEVEL_ID, data.levelId },
            { AnalyticsConstants.PARAM_LIVES_BALANCE, data.livesBalance },
            { AnalyticsConstants.PARAM_IS_DEPOSITOR, data.isDepositor },
            { AnalyticsConstants.PARAM_TRIGGERED_BY, data.triggeredBy },
            { AnalyticsConstants.PARAM_SCREEN_SOURCE, data.screenSource }
        };
        AddCurrencies(parameters, AnalyticsConstants.PARAM_CURRENCY_BALANCE, data.currency);
        Send(EVENT_INVITE_FRIENDS, parameters);
    }

    public void TrackAskLives(int livesBalance, TrackFBLivesData data)
    {
        // Add throws if GetFBLivesParameters already set the lives balance key.
        Dictionary<string, object> parameters = GetFBLivesParameters(data);
        parameters.Add(AnalyticsConstants.PARAM_LIVES_BALANCE, livesBalance);
        Send(EVENT_ASK_LIVES, parameters);
    }

    public void TrackSendLives(TrackFBLivesData data)
    {
        Send(EVENT_SEND_LIVES, GetFBLivesParameters(data));
    }

    /// <summary>
    /// The player settled a save conflict; "selected" tells whether the level changed with it.
    /// </summary>
    public void TrackUnsync(TrackUnsyncData data)
    {
        // The coin keys are named with the integer value of SoftCurrencyType.Coins, matching the
        // scheme AddCurrencies uses for other events.
        Send(EVENT_UNSYNC, new Dictionary<string, object>
        {
            { AnalyticsConstants.PARAM_LEVEL_ID_OLD, data.levelIdOld },
            { AnalyticsConstants.PARAM_LEVEL_ID_NEW, data.levelIdNew },
            { AnalyticsConstants.PARAM_LEVEL_MAT_ID_OLD, data.levelMatIdOld },
            { AnalyticsConstants.PARAM_LEVEL_MAT_ID_NEW, data.levelMatIdNew },
            { string.Format(AnalyticsConstants.PARAM_CURRENCY_OLD, (int) SoftCurrencyType.Coins), data.coinsOld },
            { string.Format(AnalyticsConstants.PARAM_CURRENCY_NEW, (int) SoftCurrencyType.Coins), data.coinsNew },
            { AnalyticsConstants.PARAM_UNSYNC_COINS, data.coinsNew - data.coinsOld },
            { AnalyticsConstants.PARAM_UNSYNC_LEVEL_MAIN, data.levelIdNew - data.levelIdOld },
            { AnalyticsConstants.PARAM_SELECTED, data.levelIdNew != data.levelIdOld },
            { AnalyticsConstants.PARAM_IS_DEPOSITOR, data.isDepositor }
        });
    }

    public void TrackRateApp(TrackRateAppData data)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { AnalyticsConstants.PARAM_SCREEN_SOURCE, data.screenSource },
            { AnalyticsConstants.PARAM_TRIGGERED_BY, data.triggeredBy }
        };
        // Adds the current main and materials levels after the screen and trigger keys.
        AddLevels(parameters);
        Send(EVENT_RATE_APP, parameters);
    }

    private void Send(string eventName, Dictionary<string, object> parameters)
    {
        // Set by index, so it overwrites any player id key a caller set. The id is read at send
        // time, so every event carries the id current at that moment.
        parameters[AnalyticsConstants.PARAM_PLAYER_ID] = GameServer.Instance.GetActualId;
        MonoSingleton<DevToDevAnalyticsSystem>.Instance.CustomEvent(eventName, parameters);
    }

    /// <summary>
    /// Shared by level start, finish and abort, so a key added here also appears in all three
    /// events.
    /// </summary>
    private static Dictionary<string, object> GetLevelParameters(TrackLevelData data)
    {
        return new Dictionary<string, object>
        {
            { AnalyticsConstants.PARAM_TYPE, data.type.ToString() },
            { AnalyticsConstants.PARAM_TYPE_ID, data.typeId },
            { AnalyticsConstants.PARAM_CATEGORY_ID, data.key ?? string.Empty },
            { data.type == Match3Type.Default ? AnalyticsConstants.PARAM_LEVEL_ID : AnalyticsConstants.PARAM_LEVEL_MAT_ID, data.levelId },
            { AnalyticsConstants.PARAM_BUNDLE_VERSION, data.bundleVersion },
            { AnalyticsConstants.PARAM_LEVEL_VERSION, data.levelVersion },
            { AnalyticsConstants.PARAM_AB_GROUP, data.isABLevel ? data.ABGroupName : AnalyticsConstants.PARAM_NONE },
            { AnalyticsConstants.PARAM_IS_TUTORIAL, data.isTutorial },
            { AnalyticsConstants.GS_LEVEL_ATTEMPTS_COUNT, data.levelAttemptsCount }
        };
    }

    private static Dictionary<string, object> GetCoinsParameters(int amount, TrackCoinsData data)
    {
        // The coin balance is whatever GameController holds while the parameters are built.
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { AnalyticsConstants.PARAM_AMOUNT, amount },
            { AnalyticsConstants.PARAM_ITEM_ID, data.itemId },
            { AnalyticsConstants.PARAM_CATEGORY_ID, data.categoryId },
            { AnalyticsConstants.PARAM_COINS_BALANCE, MonoSingleton<GameController>.Instance.GetCoins() }
        };
        AddLevels(parameters);
        return parameters;
    }

    private static Dictionary<string, object> GetFacebookParameters(int level, int materialsLevel)
    {
        // The category always marks these as Facebook events, and both level numbers come from the
        // caller.
        return new Dictionary<string, object>
        {
            { AnalyticsConstants.PARAM_CATEGORY, AnalyticsConstants.CATEGORY_FACEBOOK },
            { AnalyticsConstants.PARAM_LEVEL_ID, level },
            { AnalyticsConstants.PARAM_LEVEL_MAT_ID, materialsLevel }
        };
    }

    private static Dictionary<string, object> GetFBLivesParameters(TrackFBLivesData data)
    {
        // The selected friend count goes under PARAM_SELECTED and the total under PARAM_FRIENDS.
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { AnalyticsConstants.PARAM_FRIENDS, data.totalFriendsCount },
            { AnalyticsConstants.PARAM_SELECTED, data.selectedFriendsCount },
            { AnalyticsConstants.PARAM_IS_DEPOSITOR, data.isDepositor }
        };
        AddCurrencies(parameters, AnalyticsConstants.PARAM_CURRENCY_BALANCE, data.currency);
        AddLevels(parameters);
        return parameters;
    }

    private static void AddLevels(Dictionary<string, object> parameters)
    {
        GameController game = MonoSingleton<GameController>.Instance;
        // The main level is read with the default key and type, and the materials level with the
        // materials key and the Additional type.
        parameters[AnalyticsConstants.PARAM_LEVEL_ID] = game.GetMatch3Level(AnalyticsConstants.DEFAULT_KEY, Match3Type.Default);
        parameters[AnalyticsConstants.PARAM_LEVEL_MAT_ID] = game.GetMatch3Level(AnalyticsConstants.MATERIALS_KEY, Match3Type.Additional);
    }

    /// <summary>
    /// One parameter per currency, named by format with the currency's number.
    /// </summary>
    private static void AddCurrencies(Dictionary<string, object> parameters, string format, Dictionary<int, int> currencies)
    {
        // A null dictionary adds no keys; an empty one adds none either.
        if (currencies == null)
        {
            return;
        }

        foreach (KeyValuePair<int, int> currency in currencies)
        {
            // Each currency number fills the format's placeholder; with a format such as
            // "curr_{0}", an entry 1 → 50 becomes the key "curr_1" with the value 50.
            parameters[string.Format(format, currency.Key)] = currency.Value;
        }
    }

    /// <summary>
    /// One parameter per booster, named by format with AnalyticsConstants.GetBoosterId.
    /// </summary>
    private static void AddBoosters(Dictionary<string, object> parameters, string format, Dictionary<BoosterType, int> boosters)
    {
        if (boosters == null)
        {
            return;
        }

        foreach (KeyValuePair<BoosterType, int> booster in boosters)
        {
            // Keys use the id from GetBoosterId rather than the enum's number, and an existing key
            // of the same name is overwritten.
            parameters[string.Format(format, AnalyticsConstants.GetBoosterId(booster.Key))] = booster.Value;
        }
    }

    private static void AddTilesRatio(Dictionary<string, object> parameters, Dictionary<int, int> tilesRatio)
    {
        // Iterates with no null check, unlike AddCurrencies and AddBoosters.
        foreach (KeyValuePair<int, int> ratio in tilesRatio)
        {
            parameters[string.Format(AnalyticsConstants.PARAM_RATIO, ratio.Key)] = ratio.Value;
        }
    }

    private static void AddTournamentGroups(Dictionary<string, object> parameters, TrackTournamentData data)
    {
        // Null group ids become empty strings; the scores and rankings are copied as they are.
        parameters[AnalyticsConstants.PARAM_GROUP_ID_D] = data.group_id_d ?? string.Empty;
        parameters[AnalyticsConstants.PARAM_GROUP_ID_W] = data.group_id_w ?? string.Empty;
        parameters[AnalyticsConstants.PARAM_GROUP_ID_M] = data.group_id_m ?? string.Empty;
        parameters[AnalyticsConstants.PARAM_SCORE_D] = data.score_d;
        parameters[AnalyticsConstants.PARAM_SCORE_W] = data.score_w;
        parameters[AnalyticsConstants.PARAM_SCORE_M] = data.score_m;
        parameters[AnalyticsConstants.PARAM_RANKING_D] = data.ranking_d;
        parameters[AnalyticsConstants.PARAM_RANKING_W] = data.ranking_w;
        parameters[AnalyticsConstants.PARAM_RANKING_M] = data.ranking_m;
    }
}
