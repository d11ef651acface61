/*
 * Holds the fixed event names, parameter keys, category labels and numeric codes that the game's
 * analytics reporting uses, together with static helpers that turn game values into those codes.
 * Most members are compile-time constants. Some string keys contain composite-format placeholders
 * such as {0} and must go through string.Format before use. The helper methods map booster,
 * reward, currency and Match-3 level types onto product id and name pairs, movement source ids and
 * level type ids. GetSourceIDInt keeps the one piece of mutable state, a lazily built lookup table
 * that turns a purchase-source string into its integer code.
 */
using System.Collections.Generic;

public class AnalyticsConstants
{
    /// <summary>
    /// PARAM_NONE and ISO_CODE_USD are literal values rather than parameter keys. MATERIALS_KEY has
    /// the same text as GS_PRODUCT_MATERIALS, and GetProductByCurrency returns MATERIALS_KEY as the
    /// product name for materials.
    /// </summary>
    public const string PARAM_NONE = "none";
    public const string DEFAULT_KEY = "";
    public const string MATERIALS_KEY = "Materials";
    public const string ISO_CODE_USD = "USD";
    public const string PARAM_BOOSTER_NOOBH_HELP_BOUGHT = "BoosterNoobHelpBought";

    //Game constants
    public const string PARAM_BUNDLE_VERSION = "bundle_ver";
    public const string PARAM_LEVEL_VERSION = "level_ver";
    public const string PARAM_AB_GROUP = "abgroup";
    public const string PARAM_IS_TUTORIAL = "is_tutorial";

    //Key names for event params
    public const string PARAM_TYPE = "type";
    /// <summary>
    /// Keys without braces are used as they are. Keys containing {0} are composite format strings
    /// that need one argument, so string.Format(PARAM_GOAL, 3) yields "goal_3".
    /// </summary>
    public const string PARAM_TYPE_ID = "type_id";
    public const string PARAM_LEVEL_ID = "level_id";
    public const string PARAM_LEVEL_MAT_ID = "level_mat_id";
    public const string PARAM_STEPS_LIMIT = "steps_lim";
    /// <summary>
    /// PARAM_GOAL_FORMAT below has the same text but is a separate constant. Editing one leaves the
    /// other unchanged, so keep both in step if the key text ever changes.
    /// </summary>
    public const string PARAM_GOAL = "goal_{0}";
    public const string PARAM_TILES_REC = "tiles_rec_{0}";
    /// <summary>
    /// PARAM_BOOSTER_X further down holds this same "x_booster" text. The two constants are
    /// independent.
    /// </summary>
    public const string PARAM_X_BOOSTER = "x_booster";
    public const string PARAM_X_BOOSTER_SPEED = "x_booster_speed";
    public const string PARAM_COMPLETED = "completed";
    public const string PARAM_COMPLETED_TYPE = "type_completed";
    public const string PARAM_AD_STEPS = "adsteps";
    public const string PARAM_BOOSTS_ON_LEVEL = "boosts_onlvl";
    public const string PARAM_BOOSTS_BEFORE_LEVEL = "boosts_beforelvl";
    public const string PARAM_UNUSED_STEPS = "unused_steps";
    public const string PARAM_GOLD_VALUE = "gold_value";
    public const string PARAM_LEVEL_DEPOSITS = "level_deposits";
    public const string PARAM_COINS_SPENT = "coins_spent";
    public const string PARAM_COINS_RECEIVED = "coins_received";
    /// <summary>
    /// The placeholder sits between fixed text, so a currency index of 2 gives "curr2_received".
    /// That is the same text as PARAM_CURR2_RECEIVED on the next line, so the two spellings refer
    /// to one key.
    /// </summary>
    public const string PARAM_CURR_RECEIVED = "curr{0}_received";
    public const string PARAM_CURR2_RECEIVED = "curr2_received";
    public const string PARAM_NEW_DEPOSITOR = "new_depositor";
    public const string PARAM_IS_DEPOSITOR = "is_depositor";
    public const string PARAM_GROSS = "gross";
    /// <summary>
    /// PARAM_BOOSTER_ADD appends its argument with no separator. For example, 1 yields
    /// "booster_add1", while PARAM_BOOSTER with 1 yields "booster_1". PARAM_BOOSTER_FORMAT later
    /// repeats this exact text.
    /// </summary>
    public const string PARAM_BOOSTER = "booster_{0}";
    public const string PARAM_BOOSTER_ADD = "booster_add{0}";
    public const string PARAM_RATIO = "ratio{0}";
    public const string PARAM_TUTORIAL_STEP_ID = "tutorial_step_id";
    public const string PARAM_CATEGORY_ID = "category_id";
    public const string PARAM_ITEM_ID = "item_id";
    public const string PARAM_COINS_BALANCE = "coins_balance";
    public const string PARAM_SOURCE_TYPE_ID = "source_type_id";
    public const string PARAM_SOURCE_ID = "source_id";
    /// <summary>
    /// The pre_/post_ pairs follow one pattern: a single index fills {0}, so pre_curr{0} with 1
    /// gives "pre_curr1". Each value is meant to pair with its post_ counterpart for the same
    /// index.
    /// </summary>
    public const string PARAM_PRE_CURR = "pre_curr{0}";
    public const string PARAM_POST_CURR = "post_curr{0}";
    public const string PARAM_PRE_BOOST = "pre_boost{0}";
    public const string PARAM_POST_BOOST = "post_boost{0}";
    public const string PARAM_FRIENDS = "friends";
    public const string PARAM_PURCHASE_NAME = "purchase_name";
    public const string PARAM_PRICE = "price";
    public const string PARAM_LOCATION_ID = "location_id";
    public const string PARAM_ACTION_ID = "action_id";
    public const string PARAM_TARGET = "target";
    public const string PARAM_END = "end";
    public const string PARAM_REWARD_TYPE = "reward_type";
    public const string PARAM_REWARD_COUNT = "reward";
    public const string PARAM_BUSINESS_ID = "business_id";
    /// <summary>
    /// The placeholder comes straight after the text, so an argument of 1 produces "curr_spent1".
    /// PARAM_SPENT on the next line is a plain key without a placeholder.
    /// </summary>
    public const string PARAM_CURRENCY_SPENT = "curr_spent{0}";//spent
    public const string PARAM_SPENT = "spent";
    public const string PARAM_CURRENCY_TYPE = "curr_type";
    public const string PARAM_TRAINING_ID = "training_id";
    public const string PARAM_SCREEN_SOURCE = "screen_source";
    public const string PARAM_TRIGGERED_BY = "trig_by";
    /// <summary>
    /// These keys come in _last/_new pairs for the level id, the material level id and, through
    /// PARAM_CURRENCY_OLD/NEW, an indexed currency. For example, currency{0}_last with 1 gives
    /// "currency1_last".
    /// </summary>
    public const string PARAM_LEVEL_ID_OLD = "level_id_last";
    public const string PARAM_LEVEL_MAT_ID_OLD = "level_mat_id_last";
    public const string PARAM_LEVEL_ID_NEW = "level_id_new";
    public const string PARAM_LEVEL_MAT_ID_NEW = "level_mat_id_new";
    public const string PARAM_CURRENCY = "currency{0}";
    public const string PARAM_CURRENCY_OLD = "currency{0}_last";
    public const string PARAM_CURRENCY_NEW = "currency{0}_new";
    public const string PARAM_UNSYNC_COINS = "unsync_coins";
    public const string PARAM_UNSYNC_LEVEL_MAIN = "unsync_level_main";
    public const string PARAM_SELECTED = "selected";
    public const string PARAM_LIVES_BALANCE = "lives_balance";

    public const string PARAM_BUILD_VERSION = "build_version";
    public const string PARAM_DURATION = "duration";
    public const string PARAM_START_TIME = "start_time";
    public const string PARAM_END_TIME = "end_time";
    public const string PARAM_ENVIRONMENT = "environment";
    public const string PARAM_MAJOR_BUNDLE_VERSION = "major_bundle_version";
    public const string PARAM_SYSTEM_LANGUAGE = "system_language";
    public const string PARAM_REWARD_ID = "reward_id";
    public const string PARAM_AMOUNT = "amount";
    public const string PARAM_ACCEPT = "accept";
    public const string PARAM_BUSINESS_ITEM_LEVEL = "business_level";
    public const string PARAM_TASK_ID = "task_id";
    public const string PARAM_TASK_TYPE = "task_type";
    public const string PARAM_TASK_ACTION_ID = "task_action_id";
    /// <summary>
    /// Needs one argument. For example, 3 gives "curr_bal3".
    /// </summary>
    public const string PARAM_CURRENCY_BALANCE = "curr_bal{0}";
    public const string PARAM_LOCATION_UNLOCKED = "location_unlocked";
    public const string PARAM_AB_TESTGROUP_ID = "ab_testgroup_id";
    public const string PARAM_AB_TESTGROUP_VER = "ab_testgroup_ver";


    //additional parameters
    public const string PARAM_STARTED = "started";
    public const string PARAM_PASSED = "passed";
    public const string PARAM_NOOB_HELP_BOUGHT_COUNT = "noob_help_bought";
    public const string PARAM_BOOST_USED_IN_LEVEL = "boost_used_inlvl";
    public const string PARAM_BOOST_USED_BEFORE_LEVEL = "boost_used_beforelvl";

    /// <summary>
    /// These values are PascalCase booster labels rather than snake_case parameter keys, so they
    /// must be reproduced exactly, capitals included.
    /// </summary>
    public const string PARAM_BOOSTER_FRUITMIX_AND_WATERMELON = "FruitmixWatermelon";
    public const string PARAM_BOOSTER_WATERMELON = "Watermelon";
    public const string PARAM_BOOSTER_PUMPKIN_AND_WATERMELON = "PumpkinWatermelon";
    public const string PARAM_BOOSTER_MEGAGRAPEFRUIT = "Megagrapefruit";
    public const string PARAM_BOOSTER_VITAMIN_BOMB = "VitaminBomb";
    public const string PARAM_BOOSTER_RAKES = "Rakes";
    public const string PARAM_BOOSTER_SWAP = "Swap";

    public const string PARAM_LIZARD_REFIL = "LizardRefill.";
    public const string PARAM_STEP_REFIL = "TurnsRefill.";
    public const string PARAM_REFIL_LIVES = "LivesRefill";
    public const string PURCHASE_TYPE_REFILL_OF_LIVES = "RefillOfLives";

    /// <summary>
    /// The two purchase types here, together with PURCHASE_TYPE_REFILL_OF_LIVES above, are
    /// PascalCase labels.
    /// </summary>
    public const string PURCHASE_TYPE_CONINUE_PLAYING = "ContinuePlaying";
    public const string PURCHASE_TYPE_BOOSTS = "Boosts";

    //TUTORIAL EVENTS
    public const string TUTORIAL_LOADED_PASSED = "first loaded passed";
    /// <summary>
    /// Unlike most keys, the two TUTORIAL_ constants above the format strings contain spaces
    /// instead of underscores.
    /// </summary>
    public const string TUTORIAL_PLAY_BUTTON_PUSHED = "play button pushed";
    public const string TUTORIAL_LEVEL_STARTED = "level_started_{0}";
    /// <summary>
    /// Takes two arguments: the first replaces {0} and the second the step number. For example,
    /// "seq" and 4 give "seq_step_4_started". Passing fewer than two arguments makes string.Format
    /// throw a FormatException.
    /// </summary>
    public const string TUTORIAL_SEQUENCE_MATCH3_FUE_STARTED_FORMAT = "{0}_step_{1}_started";
    public const string TUTORIAL_SEQUENCE_MATCH3_FUE_FINISHED_FORMAT = "{0}_step_{1}_finished";
    /// <summary>
    /// These two keys contain a space or capitals, unlike the snake_case keys around them, so any
    /// comparison against them is exact and case-sensitive.
    /// </summary>
    public const string PARAM_ISO_CODE = "ISO Code";
    public const string PARAM_TRANSACTION_ID = "TransactionID";
    public const string PARAM_CATEGORY = "category";

    public const string PARAM_TIME = "time";
    public const string PARAM_TIME_LIMIT = "time_limit";
    public const string PARAM_MECHANIC_ID = "mechanic_id";
    public const string PARAM_SPEED_X = "speedx_limit";
    /// <summary>
    /// Each of these four format keys matches an earlier constant exactly: PARAM_X_BOOSTER,
    /// PARAM_BOOSTER, PARAM_GOAL and PARAM_TILES_REC. Either name produces the same key text.
    /// </summary>
    public const string PARAM_BOOSTER_X = "x_booster";
    public const string PARAM_BOOSTER_FORMAT = "booster_{0}";
    public const string PARAM_GOAL_FORMAT = "goal_{0}";
    public const string PARAM_TILE_REC = "tiles_rec_{0}";
    public const string PARAM_SPENT_IN = "spent_in";
    public const string PARAM_DAY = "day";
    /// <summary>
    /// The group, score, ranking, winner, winner-rank, reward and tour-finish keys each come as a
    /// triplet ending in _d, _w and _m. "winner_d_rank" places the suffix before "_rank", not at
    /// the end.
    /// </summary>
    public const string PARAM_GROUP_ID_D = "group_id_d";
    public const string PARAM_GROUP_ID_W = "group_id_w";
    public const string PARAM_GROUP_ID_M = "group_id_m";
    public const string PARAM_SCORE_D = "score_d";
    public const string PARAM_SCORE_W = "score_w";
    public const string PARAM_SCORE_M = "score_m";
    public const string PARAM_RANKING_D = "ranking_d";
    public const string PARAM_RANKING_W = "ranking_w";
    public const string PARAM_RANKING_M = "ranking_m";
    public const string PARAM_WINNER_D = "winner_d";
    public const string PARAM_WINNER_W = "winner_w";
    public const string PARAM_WINNER_M = "winner_m";
    public const string PARAM_WINNER_RANK_D = "winner_d_rank";
    public const string PARAM_WINNER_RANK_W = "winner_w_rank";
    public const string PARAM_WINNER_RANK_M = "winner_m_rank";
    public const string PARAM_REWARD_ID_D = "reward_id_d";
    public const string PARAM_REWARD_ID_W = "reward_id_w";
    public const string PARAM_REWARD_ID_M = "reward_id_m";
    public const string PARAM_TOUR_FIN_D = "tour_fin_d";
    public const string PARAM_TOUR_FIN_W = "tour_fin_w";
    public const string PARAM_TOUR_FIN_M = "tour_fin_m";
    public const string PARAM_TOUR_LEADERBOARD = "tour_leaderb";
    public const string PARAM_TOUR_HINT = "hint";
    public const string PARAM_SCORE_PRE = "score_pre";
    public const string PARAM_SCORE_RECEIVED = "score_rec";
    public const string PARAM_SCORE_TOTAL = "total_score";
    public const string PARAM_PLAYER_ID = "player_id";
    public const string PARAM_BUNDLE_VERSION_MINOR = "bundle_ver_minor";

    // Store categories
    public const string CATEGORY_BUILDINGS_CUSTOMIZATION = "building";
    /// <summary>
    /// CATEGORY_MATCH3 and BUY_IAP_SOURCE_TYPE_ID_MATCH3 further down both hold "match3". They are
    /// separate constants that happen to share text.
    /// </summary>
    public const string CATEGORY_BUSSINESS = "business";
    public const string CATEGORY_MATCH3 = "match3";

    //Facebook events category
    public const string CATEGORY_FACEBOOK = "facebook";

    //Boosters
    public const string CATEGORY_BOOSTERS = "boosters";

    //Shop
    public const string CATEGORY_SHOP = "shop";

    //iap
    public const string CATEGORY_IAP = "iap";

    //ads
    public const string CATEGORY_ADS = "ads";

    //location
    public const string CATEGORY_LOCATION = "location";

    //match3
    public const string COINS_SOURCE_ID_DAILY = "daily";
    /// <summary>
    /// Coin source ids are plain snake_case strings and take no format arguments.
    /// </summary>
    public const string COINS_SOURCE_ID_TIMED = "timed";
    public const string COINS_SOURCE_ID_COMPLETE_LEVEL = "complete_level";
    public const string COINS_SOURCE_ID_BONUS = "bonus";
    public const string COINS_SOURCE_ID_GIFT = "gift";
    public const string COINS_SOURCE_ID_COMPLETE_CHAPTER = "complete_chapter";
    public const string COINS_SOURCE_ID_COMPLETE_DAY = "complete_day";
    public const string COINS_SOURCE_ID_DAILY_BONUS = "daily_bonus";
    public const string COINS_SOURCE_ID_MISSING_DAYS = "missing_days";

    public const string BUY_IAP_SOURCE_TYPE_ID_JOURNAL = "journal";
    /// <summary>
    /// Both BUY_IAP_SOURCE_TYPE_ID_BUILDINGS and SHOP_CATEGORY_ID_BUILDINGS hold "buildings".
    /// </summary>
    public const string BUY_IAP_SOURCE_TYPE_ID_MATCH3 = "match3";
    public const string BUY_IAP_SOURCE_TYPE_ID_REFILL_LIVES = "lives";
    public const string BUY_IAP_SOURCE_TYPE_ID_DEFAULT = "default";
    public const string BUY_IAP_SOURCE_TYPE_ID_BUILDINGS = "buildings";

    public const string AD_SOURCE_TYPE_LIVES = "match3_end_lives";


    // Buy IAP source IDs
    public const string BUY_IAP_SOURCE_ID_BUSINESS = "business";
    /// <summary>
    /// These strings are the keys that GetSourceIDInt recognises. Its table repeats the same
    /// literals instead of referring to these constants, so changing a value here without changing
    /// the table makes GetSourceIDInt return -1 for the new text.
    /// </summary>
    public const string BUY_IAP_SOURCE_ID_SHOP = "shop";
    public const string BUY_IAP_SOURCE_ID_CUSTOMIZATION = "customization";
    public const string BUY_IAP_SOURCE_ID_GET_MORE_LIVES = "get_more_lives";
    public const string BUY_IAP_SOURCE_ID_PANDA_BANK = "panda_bank";
    public const string BUY_IAP_SOURCE_ID_SPEED_UP = "speed_up";
    public const string BUY_IAP_SOURCE_ID_BUY_BOOSTERS_BEFORE_MATCH3 = "boosters_pre_level";
    public const string BUY_IAP_SOURCE_ID_BUY_BOOSTERS_HAMMER = "booster_hammer";
    public const string BUY_IAP_SOURCE_ID_BUY_BOOSTERS_AFTER_FAIL = "boosters_after_fail";
    public const string BUY_IAP_SOURCE_ID_OUT_OF_MOVES = "out_of_moves";
    public const string BUY_IAP_SOURCE_ID_BALOONS_FAIL = "baloons_fail";
    public const string BUY_IAP_SOURCE_ID_NOOB_HELP = "noob_help";
    public const string BUY_IAP_SOURCE_ID_TIMED_UP = "timed_up";


    /// <summary>
    /// The integer codes run 1 to 13 in the same order as the string ids above. GetSourceIDInt
    /// returns exactly these numbers, so renumbering one requires the matching case in that method
    /// to change too.
    /// </summary>
    public const int BUY_IAP_SOURCE_ID_BUSINESS_INT = 1;
    public const int BUY_IAP_SOURCE_ID_SHOP_INT = 2;
    public const int BUY_IAP_SOURCE_ID_CUSTOMIZATION_INT = 3;
    public const int BUY_IAP_SOURCE_ID_GET_MORE_LIVES_INT = 4;
    public const int BUY_IAP_SOURCE_ID_PANDA_BANK_INT = 5;
    public const int BUY_IAP_SOURCE_ID_SPEED_UP_INT = 6;
    public const int BUY_IAP_SOURCE_ID_BUY_BOOSTERS_BEFORE_MATCH3_INT = 7;
    public const int BUY_IAP_SOURCE_ID_BUY_BOOSTERS_HAMMER_INT = 8;
    public const int BUY_IAP_SOURCE_ID_BUY_BOOSTERS_AFTER_FAIL_INT = 9;
    public const int BUY_IAP_SOURCE_ID_OUT_OF_MOVES_INT = 10;
    public const int BUY_IAP_SOURCE_ID_BALOONS_FAIL_INT = 11;
    public const int BUY_IAP_SOURCE_ID_NOOB_HELP_INT = 12;
    public const int BUY_IAP_SOURCE_ID_TIMED_UP_INT = 13;

    // Tutorial step names
    public const string TUTORIAL_STEP_PLAY_BUTTON_PRESSED = "play_button_pushed";
    public const string TUTORIAL_STEP_FIRST_LOADED_PASSED = " first_loaded_passed";

    // Location Action ID's
    public const string LOCATION_ACTION_OPENED = "opened";
    public const string LOCATION_ACTION_RESTORED = "restored";

    // Business actions ID's
    public const string BUSINESS_ACTION_BUILD = "activate";
    public const string BUSINESS_ACTION_BUY = "buy";
    public const string BUSINESS_ACTION_REMOVED = "remove";
    public const string BUSINESS_ACTION_AVAILABLE = "available";
    public const string BUSINESS_ACTION_UPGRADE = "upgrade";

    // Tournament tutorial step names
    public const int TOURNAMENT_TUTORIAL_STEP_CUTSENE_STEP_ID = 1;
    /// <summary>
    /// Tournament tutorial step ids are consecutive, from 1 for the cutscene to 5 for the popup
    /// after Match-3.
    /// </summary>
    public const int TOURNAMENT_TUTORIAL_STEP_TAP_BOMB_STEP_ID = 2;
    public const int TOURNAMENT_TUTORIAL_STEP_SHOW_MATCH3_TASK_SCORES_STEP_ID = 3;
    public const int TOURNAMENT_TUTORIAL_STEP_SHOW_MATCH3_COMPLETE_LEVEL_SCORES_STEP_ID = 4;
    public const int TOURNAMENT_TUTORIAL_STEP_SHOW_POPUP_AFTER_MATCH3 = 5;
    

    // RateApp screen sourses
    public const string RATE_APP_SCREEN_SOURCE_LEVEL_FINISHED = "level_finished";
    /// <summary>
    /// The rate-app, share and invite "triggered by" constants all hold "user" but are declared
    /// separately.
    /// </summary>
    public const string RATE_APP_SCREEN_SOURCE_SETTINGS = "settings";

    // RateApp triggered by
    public const string RATE_APP_TRIGGERED_BY_USER = "user";

    // Shop category IDs
    public const string SHOP_CATEGORY_ID_BUILDINGS = "buildings";

    // Ad targets
    public const string AD_TARGET_COINS = "coins";
    public const string AD_TARGET_LIVES = "lives";

    // Training actions
    public const string TRAINING_ACTION_AVAILABLE = "available";
    public const string TRAINING_ACTION_FINISHED = "finished";

    // Share ScreenSources
    public const string SHARE_TYPE_FB = "fb";
    public const string SHARE_TYPE_APP = "app";
    /// <summary>
    /// Needs three arguments. For example, "a", 1 and 2 produce "match3_a_1_2".
    /// SHARE_SCREEN_SOURCE_DEFAULT is the plain alternative and takes no arguments.
    /// </summary>
    public const string SHARE_SCREEN_SOURCE_MATCH3 = "match3_{0}_{1}_{2}";
    public const string SHARE_SCREEN_SOURCE_DEFAULT = "game_ui";

    // Share TriggeredBy
    public const string SHARE_TRIGGERED_BY_USER = "user";

    // Invite TriggeredBy
    public const string INVITE_TRIGGERED_BY_USER = "user";

    public const string INVITE_SCREEN_SOURCE = "default";

    /// <summary>
    /// A read-only static property with no backing state. Every read returns the constant 8.
    /// </summary>
    public static int GetNetworkID
    {
        get
        {
            return 8;
        }
    }

    //server constants
    //Offline events
    public const string GS_OFFLINE_EVENT_CONNECT = "CONNECT";
    /// <summary>
    /// Offline event names are upper-case with underscores, unlike the lower-case parameter keys
    /// elsewhere in this class.
    /// </summary>
    public const string GS_OFFLINE_EVENT_LOGIN = "LOGIN";
    public const string GS_OFFLINE_EVENT_USER_PROFILE = "USER_PROFILE";
    public const string GS_OFFLINE_EVENT_SET_LEVEL = "SET_LEVEL";
    public const string GS_OFFLINE_EVENT_DISCONNECT = "DISCONNECT";
    public const string GS_OFFLINE_EVENT_SEND_TRANSACTION = "SEND_TRANSACTION";
    public const string GS_OFFLINE_EVENT_TRANSACTION_RESULT = "TRANSACTION_RESULT";
    public const string GS_OFFLINE_EVENT_PROGRESS_START = "PROGRESS_START";
    public const string GS_OFFLINE_EVENT_PROGRESS_FINISH = "PROGRESS_FINISH";
    public const string GS_OFFLINE_EVENT_PRODUCT_MOVEMENTS = "PRODUCT_MOVEMENTS";

    // TYPE ID
    public const int GS_CATEGORY_TYPE_ID_REGULAR_LEVEL = 1;
    /// <summary>
    /// The numeric category ids line up by name with the GS_CATEGORY_TYPE_ name strings below. The
    /// quest id is 2 and the animal-level id is 8, and the training ids run 15 to 21.
    /// </summary>
    public const int GS_CATEGORY_TYPE_ID_QUEST = 2;
    public const int GS_CATEGORY_TYPE_ID_ANIMALS_LEVEL = 8;
    public const int GS_CATEGORY_TYPE_ID_TIGER_LEVEL = 15;
    public const int GS_CATEGORY_TYPE_ID_LION_LEVEL = 16;
    public const int GS_CATEGORY_TYPE_ID_PANTHER_LEVEL = 17;
    public const int GS_CATEGORY_TYPE_ID_ZEBRA_LEVEL = 18;
    public const int GS_CATEGORY_TYPE_ID_GIRAFEF_LEVEL = 19;
    public const int GS_CATEGORY_TYPE_ID_RHINO_LEVEL = 20;
    public const int GS_CATEGORY_TYPE_ID_FOOD_CART_LEVEL = 21;
    // Category type Name
    public const string GS_CATEGORY_TYPE_NAME_REGULAR_LEVEL = "Regular level";
    public const string GS_CATEGORY_TYPE_NAME_MATCH3 = "Match3";
    public const string GS_CATEGORY_TYPE_NAME_QUEST = "Quest";
    public const string GS_CATEGORY_TYPE_NAME_ANIMALS_LEVEL = "Animal levels";
    public const string GS_CATEGORY_TYPE_TIGER_LEVEL = "Tiger traning";
    public const string GS_CATEGORY_TYPE_LION_LEVEL = "Lion traning";
    public const string GS_CATEGORY_TYPE_PANTHER_LEVEL = "panther traning";
    public const string GS_CATEGORY_TYPE_ZEBRA_LEVEL = "Zebra traning";
    public const string GS_CATEGORY_TYPE_GIRAFEF_LEVEL = "Giraffe traning";
    public const string GS_CATEGORY_TYPE_RHINO_LEVEL = "Rhino traning";
    public const string GS_CATEGORY_TYPE_FOOD_CART_LEVEL = "Food cart upgrade level";
    /// <summary>
    /// GS_LEVEL_TYPE_ID is a parameter key string. The numeric level type values sent under keys
    /// like it are the GS_LEVEL_TYPE_ID_ constants near the end, which GetLevelTypeId returns.
    /// </summary>
    public const string GS_LEVEL_TYPE_ID = "level_type_id";


    public const string GS_PARAM_PRICE_IN_USD = "price_usd";
    public const string GS_PARAM_ADS_PLACEMENT = "ads_placement";

	public const string GS_BONUS = "bonus";

    //tournaments
    public const string GS_PARAM_TOURNAMENT_KEY = "Tournaments";
    /// <summary>
    /// Each tournament key takes one argument in front of a fixed suffix. For example, "x" gives
    /// "x_scores", "x_league_id" or "x_position".
    /// </summary>
    public const string GS_PARAM_TOURNAMENT_NAME = "{0}_scores";
    public const string GS_PARAM_TOURNAMENT_LEAGUE_ID = "{0}_league_id";
    public const string GS_PARAM_TOURNAMENT_POSITION = "{0}_position";
    public const string GS_PARAM_TOURNAMENT_SCORES = "tournaments_scores";

    //panda bank
    public const string GS_PARAM_PIGGY_BANK_KEY = "PandaBank";
    /// <summary>
    /// GS_PARAM_PIGGY_BANK_BALANCE has the same "panda_bank" text as BUY_IAP_SOURCE_ID_PANDA_BANK.
    /// </summary>
    public const string GS_PARAM_SUPER_PIGGY_BANK_KEY = "SuperPandaBank";
    public const string GS_PARAM_PIGGY_BANK_BALANCE = "panda_bank";

    // Match 3 bombs params
    public const string GS_PARAM_BOMBS = "bombs{0}_{1}|";

    // Transaction source type id
    public const int GS_REGULAR_TXN_SOURCE = 0;

    //Transaction statuses
    public const int GS_TXN_STATUS_AUTHORIZED = 1;
    /// <summary>
    /// Transaction statuses run from 1 (authorized) to 5 (error). Zero is not a status here.
    /// </summary>
    public const int GS_TXN_STATUS_REFUSED = 2;
    public const int GS_TXN_STATUS_CANCELED = 3;
    public const int GS_TXN_STATUS_PENDING = 4;
    public const int GS_TXN_STATUS_ERROR = 5;

    //Txn payment methods
    public const int GS_PAYMENT_METHOD_FACEBOOK = 1;
    /// <summary>
    /// Payment method codes are not consecutive: 1, 9 and 10. Each code is a fixed value, so only
    /// the numbers matter, never their position in this list.
    /// </summary>
    public const int GS_PAYMENT_METHOD_GOOGLE_PLAY = 9;
    public const int GS_PAYMENT_METHOD_APP_STORE = 10;

    public const int YES = 1;
    public const int NO = 0;
//PROGRESS EVENTS
    //TYPES
    public const int GS_PROGRESS_TYPE_GET = 1;
    /// <summary>
    /// Progress types skip 6, going from claim (5) straight to rank (7).
    /// </summary>
    public const int GS_PROGRESS_TYPE_OPEN = 2;
    public const int GS_PROGRESS_TYPE_START = 3;
    public const int GS_PROGRESS_TYPE_FINISH = 4;
    public const int GS_PROGRESS_TYPE_CLAIM = 5;
    public const int GS_PROGRESS_TYPE_RANK = 7;

    // PROCUCT_MOVEMENT
    //SOURCE ID
    public const int GS_MOVEMENT_SOURCE_TYPE_MAIN_LEVEL = 1;
    /// <summary>
    /// Movement source type ids are declared out of numeric order: 16, 17 and 18 sit next to the
    /// level types, while 3 through 12 follow. GetMovementSourceId returns 1, 2, 16 or 17 from this
    /// set.
    /// </summary>
    public const int GS_MOVEMENT_SOURCE_TYPE_ANIMAL_LEVEL = 2;
    public const int GS_MOVEMENT_SOURCE_TYPE_TRAINING_LEVEL = 16;
    public const int GS_MOVEMENT_SOURCE_TYPE_BUSSINES_LEVEL = 17;
    public const int GS_MOVEMENT_SOURCE_TYPE_EVENT_LEVEL = 18;
    public const int GS_MOVEMENT_SOURCE_TYPE_QUEST = 3;
    public const int GS_MOVEMENT_SOURCE_TYPE_LOCATION = 4;
    public const int GS_MOVEMENT_SOURCE_TYPE_STORE = 5;
    public const int GS_MOVEMENT_SOURCE_TYPE_SOCIAL_INVITE = 6;
    public const int GS_MOVEMENT_SOURCE_TYPE_FRIENDS_EXCHANGE = 7;
    public const int GS_MOVEMENT_SOURCE_TYPE_SOCIAL_PROFILE = 8;
    public const int GS_MOVEMENT_SOURCE_TYPE_LOGIN_BONUS = 9;
    public const int GS_MOVEMENT_SOURCE_TYPE_COLLELCT = 10;
    public const int GS_MOVEMENT_SOURCE_TYPE_TUTORIAL = 11;
    public const int GS_MOVEMENT_SOURCE_TYPE_TIMER = 12;
    public const int GS_MOVEMENT_SOURCE_TYPE_DAILY_BONUS = 19;
    public const int GS_MOVEMENT_SOURCE_TYPE_REWARDED_VIDEO = 20;
    public const int GS_MOVEMENT_SOURCE_TYPE_TOURNAMENT = 21;
    public const int GS_MOVEMENT_SOURCE_TYPE_PANDA_BANK = 22;
    public const int GS_MOVEMENT_SOURCE_TYPE_EXPANDED_PANDA_BANK = 23;
    //SOURCE Id
    public const string GS_MOVEMENT_SOURCE_ID_LOCATION = "Location";
    /// <summary>
    /// Source id strings are capitalised. GS_MOVEMENT_SOURCE_ID_TOURNAMENT has the same text as
    /// GS_PARAM_TOURNAMENT_KEY.
    /// </summary>
    public const string GS_MOVEMENT_SOURCE_ID_MATCH3 = "Match3";
    public const string GS_MOVEMENT_SOURCE_ID_FACEBOOK = "Facebook";
    public const string GS_MOVEMENT_SOURCE_ID_TOURNAMENT = "Tournaments";


    /// <summary>
    /// Product action codes are sparse: 1, 3, 5, 6, 8 and 15.
    /// </summary>
    public const int GS_PRODUCT_ACTION_RECEIVE = 1;
    public const int GS_PRODUCT_ACTION_BUY = 3;
    public const int GS_PRODUCT_ACTION_SEND = 5;
    public const int GS_PRODUCT_ACTION_ACTIVATE = 6;
    public const int GS_PRODUCT_ACTION_RECEIVED_AS_REWARD = 8;
    public const int GS_PRODUCT_ACTION_RECEIVED_FROM_TRANSACTION = 15;
    /// <summary>
    /// Product names are paired with the _ID constants below by the helper methods. For example,
    /// GetProductByReward returns (1, "Coins") for a coins reward.
    /// </summary>
    public const string GS_PRODUCT_GOLD = "Coins";
    public const string GS_PRODUCT_LIVES = "Lives";
    public const string GS_PRODUCT_PICTURES = "Pictures";
    public const string GS_PRODUCT_KEYS = "Keys";
    public const string GS_PRODUCT_TICKETS = "Tickets";
    public const string GS_PRODUCT_MOVES = "Moves";
    public const string GS_PRODUCT_RAKES = "Rakes";
    public const string GS_PRODUCT_SWITCHERS = "Switchers";
    public const string GS_PRODUCT_BOOSTER_TWO_BOMBS = "BoosterTwoBombs";
    public const string GS_PRODUCT_BOOSTER_LIGHTING = "BoosterLightning";
    public const string GS_PRODUCT_BOOSTER_DYNAMITE_AND_LIGHTING = "BoosterDynamiteAndLightning";
    public const string GS_PRODUCT_BOOSTER_HAMMER = "BoosterHammer";
    public const string GS_PRODUCT_FOOD = "Food";
    public const string GS_PRODUCT_MATERIALS = "Materials";
    public const string GS_PRODUCT_TIMEBOOSTER = "TimeBooster";
    public const string GS_PRODUCT_FOODCART = "FoodCart";
    public const string GS_PRODUCT_ENCLOSURES = "Enclosures";
    public const string GS_PRODUCT_FRIENDS_PHOTO = "Friends photo";

    /// <summary>
    /// These two keys are PascalCase labels, unlike the snake_case parameter keys.
    /// </summary>
    public const string GS_LEVEL_VERSION = "LevelVersion";
    public const string GS_LEVEL_ATTEMPTS_COUNT = "LevelAttemptsCount";

    public const int GS_PRODUCT_GOLD_ID = 1;
    /// <summary>
    /// Product ids 1 to 15 correspond to the product name constants declared in the same order
    /// above. They are not the same numbering as GetBoosterId, which gives boosters 1 to 4.
    /// </summary>
    public const int GS_PRODUCT_LIVES_ID = 2;
    public const int GS_PRODUCT_PICTURES_ID = 3;
    public const int GS_PRODUCT_KEYS_ID = 4;
    public const int GS_PRODUCT_MOVES_ID = 5;
    public const int GS_PRODUCT_RAKES_ID = 6;
    public const int GS_PRODUCT_SWITCHERS_ID = 7;
    public const int GS_PRODUCT_BOOSTER_TWO_BOMBS_ID = 8;
    public const int GS_PRODUCT_BOOSTER_LIGHTING_ID = 9;
    public const int GS_PRODUCT_BOOSTER_DYNAMITE_AND_LIGHTING_ID = 10;
    public const int GS_PRODUCT_BOOSTER_HAMMER_ID = 11;
    public const int GS_PRODUCT_FOOD_ID = 12;
    public const int GS_PRODUCT_MATERIALS_ID = 13;
    public const int GS_PRODUCT_TIMEBOOSTER_ID = 14;
    public const int GS_PRODUCT_FOODCART_ID = 15;

    /// <summary>
    /// Progress outcome codes: 1 for success, 2 for failure and 3 for abort.
    /// </summary>
    public const int GS_PROGRESS_STATUS_SUCCESS = 1;
    public const int GS_PROGRESS_STATUS_FAILURE = 2;
    public const int GS_PROGRESS_STATUS_ABORT = 3;

    /// <summary>
    /// GetLevelTypeId returns these values. MAIN (8) is its fallback for every Match-3 type other
    /// than Additional, Training and Business.
    /// </summary>
    public const int GS_LEVEL_TYPE_ID_MAIN = 8;
    public const int GS_LEVEL_TYPE_ID_ANIMAL = 9;
    public const int GS_LEVEL_TYPE_ID_TRAINING = 10;
    public const int GS_LEVEL_TYPE_ID_BUSSINES = 11;

    /// <summary>
    /// Gives boosters a compact 1–4 numbering: TwoBombs 1, Lightning 2, DynamiteAndLightning 3 and
    /// Hammer 4. Any other BoosterType falls out of the switch and returns 0. This differs from
    /// GetProductByBooster, which returns 11 for Hammer rather than 4.
    /// </summary>
    public static int GetBoosterId(BoosterType type)
    {
        switch (type)
        {
            case BoosterType.TwoBombs:
                return 1;
            case BoosterType.Lightning:
                return 2;
            case BoosterType.DynamiteAndLightning:
                return 3;
            case BoosterType.Hammer:
                return 4;
        }
        return 0;
    }

    /// <summary>
    /// Built on the first GetSourceIDInt call with a non-null key and then reused for every later
    /// call. It is null until then, and nothing else in this class writes it.
    /// </summary>
    private static Dictionary<string, int> sourceIdMap;

    /// <summary>
    /// Maps a purchase-source string to its BUY_IAP_SOURCE_ID_*_INT code. A null key skips the
    /// table entirely and returns -1. The lookup uses the dictionary's default comparer, so it is
    /// exact and case-sensitive: "SHOP" returns -1 while "shop" returns 2.
    /// </summary>
    public static int GetSourceIDInt(string key)
    {
        if (key != null)
        {
            // The table is created only on first use. The initial capacity of 13 equals the number
            // of entries added.
            if (sourceIdMap == null)
            {
                // Each key maps to a zero-based index in the same order as the BUY_IAP_SOURCE_ID_
                // string constants. The switch below then shifts the index to the public code.
                sourceIdMap = new Dictionary<string, int>(13)
                {
                    {"business", 0},
                    {"shop", 1},
                    {"customization", 2},
                    {"get_more_lives", 3},
                    {"panda_bank", 4},
                    {"speed_up", 5},
                    {"boosters_pre_level", 6},
                    {"booster_hammer", 7},
                    {"boosters_after_fail", 8},
                    {"out_of_moves", 9},
                    {"baloons_fail", 10},
                    {"noob_help", 11},
                    {"timed_up", 12}
                };
            }
            int sourceIndex;
            // Unknown keys fail TryGetValue and drop through to the -1 return, so callers must
            // treat -1 as "not a known source".
            if (sourceIdMap.TryGetValue(key, out sourceIndex))
            {
                // Every case returns its index plus one, which equals the matching _INT constant.
                // For example, "out_of_moves" looks up 9, and case 9 returns 10, which is
                // BUY_IAP_SOURCE_ID_OUT_OF_MOVES_INT.
                switch (sourceIndex)
                {
                    case 0:
                        {
                            return 1;
                        }

                    case 1:
                        {
                            return 2;
                        }

                    case 2:
                        {
                            return 3;
                        }

                    case 3:
                        {
                            return 4;
                        }

                    case 4:
                        {
                            return 5;
                        }

                    case 5:
                        {
                            return 6;
                        }

                    case 6:
                        {
                            return 7;
                        }

                    case 7:
                        {
                            return 8;
                        }

                    case 8:
                        {
                            return 9;
                        }

                    case 9:
                        {
                            return 10;
                        }

                    case 10:
                        {
                            return 11;
                        }

                    case 11:
                        {
                            return 12;
                        }

                    case 12:
                        {
                            return 13;
                        }
                }
            }
        }
        // Reached for a null key, a key not in the table, or an index with no case. Every index
        // the table holds, 0 to 12, has a case.
        return -1;
    }

    public static string GetBusinessName(string name)
    {
        // Only the exact string "HotDogBus" is renamed to "FoodCart". Any other value, including
        // null, is returned unchanged.
        return name == "HotDogBus" ? GS_PRODUCT_FOODCART : name;
    }

    /// <summary>
    /// Turns a reward into a (product id, product name) pair by checking its runtime type in order:
    /// coins, then booster, then the three lives reward types. Because the checks run in that
    /// order, the first matching type wins. A null reward or any other reward type matches none of
    /// them and yields id 0 with an empty name.
    /// </summary>
    public static KeyValuePair<int, string> GetProductByReward(BaseReward reward)
    {
        var productId = 0;
        var productName = string.Empty;
        if (reward is CoinsReward)
        {
            productId = GS_PRODUCT_GOLD_ID;
            productName = GS_PRODUCT_GOLD;
        }
        else if (reward is BoosterReward)
        {
            // Booster rewards take their id and name from GetProductByBooster. A booster type that
            // method does not handle therefore also yields id 0 here.
            var booster = (BoosterReward)reward;
            var booserStoreItem = GetProductByBooster(booster.GetBoosterType());
            productId = booserStoreItem.Key;
            productName = booserStoreItem.Value;
        }
        else if (reward is LivesRefillReward || reward is OneLiveRefillReward || reward is UnlimitedLivesReward)
        {
            productId = GS_PRODUCT_LIVES_ID;
            productName = GS_PRODUCT_LIVES;
        }
        // The three lives-related reward types all collapse to the single Lives product (2,
        // "Lives").
        return new KeyValuePair<int, string>(productId, productName);
    }

    /// <summary>
    /// Maps a Match-3 type to a movement source type. Additional maps to 2, Training to 16 and
    /// Business to 17. Every other value, including types added to the enum later, falls through to
    /// the main-level id 1.
    /// </summary>
    public static int GetMovementSourceId(Match3Engine.Match3Type type)
    {
        switch (type)
        {
            case Match3Engine.Match3Type.Additional:
                return GS_MOVEMENT_SOURCE_TYPE_ANIMAL_LEVEL;
            case Match3Engine.Match3Type.Training:
                return GS_MOVEMENT_SOURCE_TYPE_TRAINING_LEVEL;
            case Match3Engine.Match3Type.Business:
                return GS_MOVEMENT_SOURCE_TYPE_BUSSINES_LEVEL;
        }
        return GS_MOVEMENT_SOURCE_TYPE_MAIN_LEVEL;
    }

    /// <summary>
    /// Returns the product pair for a booster. For example, Hammer gives (11, "BoosterHammer") and
    /// Lightning gives (9, "BoosterLightning"). A BoosterType outside these four cases matches no
    /// case and yields (0, empty name).
    /// </summary>
    public static KeyValuePair<int, string> GetProductByBooster(BoosterType boosterType)
    {
        var productId = 0;
        var prudctName = string.Empty;
        switch (boosterType)
        {
            case BoosterType.Hammer:
                productId = GS_PRODUCT_BOOSTER_HAMMER_ID;
                prudctName = GS_PRODUCT_BOOSTER_HAMMER;
                break;
            case BoosterType.TwoBombs:
                productId = GS_PRODUCT_BOOSTER_TWO_BOMBS_ID;
                prudctName = GS_PRODUCT_BOOSTER_TWO_BOMBS;
                break;
            case BoosterType.Lightning:
                productId = GS_PRODUCT_BOOSTER_LIGHTING_ID;
                prudctName = GS_PRODUCT_BOOSTER_LIGHTING;
                break;
            case BoosterType.DynamiteAndLightning:
                productId = GS_PRODUCT_BOOSTER_DYNAMITE_AND_LIGHTING_ID;
                prudctName = GS_PRODUCT_BOOSTER_DYNAMITE_AND_LIGHTING;
                break;
        }
        return new KeyValuePair<int, string>(productId, prudctName);
    }

    /// <summary>
    /// Returns the product pair for a soft currency type. Coins maps to (1, "Coins"), Stars is
    /// reported as the Keys product (4, "Keys"), and Materials maps to (13, "Materials").
    /// </summary>
    public static KeyValuePair<int, string> GetProductByCurrency(SoftCurrencyType type)
    {
        var productId = 0;
        var productName = string.Empty;
        switch (type)
        {
            case SoftCurrencyType.Coins:
                productId = GS_PRODUCT_GOLD_ID;
                productName = GS_PRODUCT_GOLD;
                break;
            case SoftCurrencyType.Stars:
                productId = GS_PRODUCT_KEYS_ID;
                productName = GS_PRODUCT_KEYS;
                break;
            case SoftCurrencyType.Materials:
                productId = GS_PRODUCT_MATERIALS_ID;
                productName = MATERIALS_KEY;
                break;
            default:
                // For any other currency, the enum's underlying integer becomes the product id and
                // its member name becomes the product name. These ids are not checked against the
                // GS_PRODUCT_*_ID numbering, so they can coincide with an unrelated product's id.
                productId = (int)type;
                productName = type.ToString();
                break;
        }
        return new KeyValuePair<int, string>(productId, productName);
    }

    /// <summary>
    /// Has the same switch shape as GetMovementSourceId but returns level type ids. Additional maps
    /// to 9, Training to 10 and Business to 11.
    /// </summary>
    public static int GetLevelTypeId(Match3Engine.Match3Type type)
    {
        switch (type)
        {
            case Match3Engine.Match3Type.Additional:
                return GS_LEVEL_TYPE_ID_ANIMAL;
            case Match3Engine.Match3Type.Training:
                return GS_LEVEL_TYPE_ID_TRAINING;
            case Match3Engine.Match3Type.Business:
                return GS_LEVEL_TYPE_ID_BUSSINES;
            // Any other Match-3 type, including the main game type, is reported as level type 8.
            default:
                return GS_LEVEL_TYPE_ID_MAIN;
        }
    }
}
