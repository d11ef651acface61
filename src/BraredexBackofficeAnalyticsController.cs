/*
 * Collects session, purchase, level-progress, quest and product-movement facts from game
 * singletons and packs them into Backoffice session event objects. Those events are queued on a
 * Backoffice.Analytics client, which is configured from the analytics settings in Awake. Awake
 * also subscribes to scene changes and login, registers with EventManager, and reads and sends
 * right away. Update runs callbacks taken from the client and, on a timer, saves events and hands
 * ReadAndSendEvents to the save; scene changes, pausing and quitting also save. The event methods
 * stamp shared identity and time fields through SetBaseData, and most also snapshot balances
 * through SetResourceData before queuing the event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Assets.Scripts.Core;
using Backoffice;
using Facebook.Unity;
using Match3Engine;
using PiggyBank;
using UnityEngine;
using Match3Engine.Core.EventSystem;

/// <summary>
/// A singleton MonoBehaviour that registers itself with EventManager in Awake; the explicit
/// Products.IProductHandler members at the end route product tracking into ProductMovements.
/// </summary>
public class BraredexBackofficeAnalyticsController : MonoSingleton<BraredexBackofficeAnalyticsController>, IAP.IPaymentHandler, Products.IProductHandler, IEventHandler
{
    /// <summary>
    /// PlayerPrefs key under which the last pause or quit time is stored, in milliseconds, as a
    /// decimal string.
    /// </summary>
    private const string DISCONNECT_TS_KEY = "Braredex.Disconnect.ts";

    /// <summary>
    /// Seconds accumulated since the last timed save; Update compares it against
    /// settings.UpdateTime.
    /// </summary>
    private float m_Time = 0.0f;
    /// <summary>
    /// Braredex section of the analytics settings, read once in Awake; Update reads UpdateTime from
    /// it on every frame.
    /// </summary>
    private AnalyticsSettings.BraredexBackofficeSettings settings;
    /// <summary>
    /// Queue, storage and upload client for all events, created in Awake, so members that touch it
    /// only work after Awake has run.
    /// </summary>
    private Backoffice.Analytics analytics;
    /// <summary>
    /// Supplies keyid values for a (type, key, level) triple and holds the LevelCondition set
    /// through SetLastLevel.
    /// </summary>
    private Match3Internal match3Internal;

    private TaskDataBase taskDatabase;
    private TaskDataBase TaskDatabase
    {
        get
        {
            // Loaded on first access and cached; if GetTaskSettings returns null the field stays
            // null, so the lookup is repeated on the next access.
            if (taskDatabase == null)
            {
                taskDatabase = AssetBundlesLoader.Instance.GetTaskSettings();
            }
            return taskDatabase;
        }
    }

    /// <summary>
    /// Set from the login response when it carries data; Registration emits an event only while
    /// this is true.
    /// </summary>
    public bool IsNewUser { get; set; }

    /// <summary>
    /// Passes straight through to the Analytics client, so reading or writing it before Awake would
    /// dereference a null field.
    /// </summary>
    public bool LogEnable
    {
        get { return analytics.LogEnabled; }
        set { analytics.LogEnabled = value; }
    }

    /// <summary>
    /// Persisted across launches. The setter writes the millisecond value as text; the getter
    /// returns 0 when the key is absent and otherwise parses the text, so a stored string that is
    /// not a valid long makes long.Parse throw.
    /// </summary>
    long DisconnectTS
    {
        set { PlayerPrefs.SetString(DISCONNECT_TS_KEY, value.ToString()); }
        get
        {
            if (PlayerPrefs.HasKey(DISCONNECT_TS_KEY))
            {
                var save = PlayerPrefs.GetString(DISCONNECT_TS_KEY);
                return long.Parse(save);
            }

            return 0;
        }
    }

    private void Awake()
    {
        // The client must be built and configured before the subscriptions and the
        // ReadAndSendEvents call below, because all of them lead back to it.
        settings = ResourceManager.GetAnalyticsSettings().braredexSettings;
        analytics = new Backoffice.Analytics();
        // Encryption, endpoint, authorization token and logging all come from the same settings
        // section and are applied once; LogEnable can change logging later.
        analytics.IsEncrypt = settings.EncryptData;
        analytics.Url = settings.url;
        analytics.AuthorizationToken = settings.AuthorizationToken;
        analytics.LogEnabled = settings.LogEnable;
        match3Internal = new Match3Internal();
        // Any scene change, regardless of the scene names, will save events and then read and send
        // them.
        MonoSingleton<SceneLoader>.Instance.OnSceneChanged += OnSceneChanged;

        // The handler leaves IsNewUser unchanged when the response has no data, so a login without
        // data cannot reset the flag.
        GameServer.Instance.OnLogin += response =>
            {
                if (response.data != null)
                {
                    IsNewUser = response.data.isNewUser;
                }
            };

        EventManager.AddHandler(this);
        // Reads and sends at startup instead of waiting for the first timed save in Update.
        ReadAndSendEvents();
    }

    /// <summary>
    /// Only the transition into pause records the time and saves; resuming does nothing here, so
    /// the stored time is the last moment the app went to the background.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            DisconnectTS = DateTimeUtils.GetCurrentTimeInMs();
            analytics.SaveEvents();
        }
    }

    private void Update()
    {
        // Returns early while the analytics client does not exist yet.
        if (analytics == null) return;
        // Callbacks come from the client's list; an action is removed from that list before it is
        // invoked through SafeCall.
        List<Action> events = analytics.GetSaveActions();

        for (int i = 0; i < events.Count; i++)
        {
            if (i < events.Count)
            {
                var action = events[i];
                events.RemoveAt(i);
                action.SafeCall();
            }
        }

        // Time.deltaTime is in seconds, so settings.UpdateTime is a period in seconds.
        m_Time += Time.deltaTime;

        // With UpdateTime 5 and frames of 0.4 s, the thirteenth frame brings m_Time to about 5.2
        // and fires. m_Time is then set to 0 rather than reduced by 5, so the extra 0.2 s is
        // dropped and the next save comes a full period later.
        if (m_Time >= settings.UpdateTime)
        {
            // ReadAndSendEvents is handed to SaveEvents as a callback rather than called here, so
            // reading and sending are left to the save to trigger.
            analytics.SaveEvents(ReadAndSendEvents);
            m_Time = 0;
        }
    }

    /// <summary>
    /// Mirrors the pause path, so a quit without a preceding pause still leaves a timestamp for
    /// Disconnect on the next launch.
    /// </summary>
    private void OnApplicationQuit()
    {
        DisconnectTS = DateTimeUtils.GetCurrentTimeInMs();
        analytics.SaveEvents();
    }

    /// <summary>
    /// Both scene names are ignored; the handler does the same save-then-send as the timer in
    /// Update.
    /// </summary>
    private void OnSceneChanged(string scene0, string scene1)
    {
        analytics.SaveEvents(ReadAndSendEvents);
    }

    /// <summary>
    /// Reads stored events back into the client and then sends them; calling ReadEvents first means
    /// events saved earlier are part of the upload.
    /// </summary>
    private void ReadAndSendEvents()
    {
        analytics.ReadEvents();
        analytics.SendEvents();
    }

    #region сommon
    /// <summary>
    /// Fills the fields shared by every event type built in this class. Disconnect overwrites the
    /// two time fields afterwards with the stored disconnect time.
    /// </summary>
    private void SetBaseData(Backoffice.SessionEventParams.EventParams eventParams)
    {
        eventParams.player_id = GameServer.Instance.GetActualId;
        // event_ts and client_ts come from two separate clock reads, so they can differ by a
        // millisecond.
        eventParams.event_ts = DateTimeUtils.GetCurrentTimeInMs();
        eventParams.client_ts = DateTimeUtils.GetCurrentTimeInMs();
        eventParams.network_id = AnalyticsConstants.GetNetworkID;
        // is_offline_action reflects the server connection at the moment the event is built, not
        // when it is later sent.
        eventParams.is_offline_action = !GameServer.Instance.IsOnline();
        // log_source_id carries the build number from the general settings as text, and
        // game_version the application version.
        eventParams.log_source_id = ResourceManager.GetGeneralSettings().GetBuildNumber().ToString();
        eventParams.game_version = Application.version;
    }

    /// <summary>
    /// Writes five balance slots, indices 1 to 5, each keyed by a resource id as a decimal string.
    /// Callers that add booster slots write into the same collection, so the order of those writes
    /// decides which value survives on a shared index.
    /// </summary>
    private void SetResourceData(Backoffice.SessionData.AdditionalParamsSessionData resourceData)
    {
        resourceData[1].Set(((int) BackofficeBraredexAnalytics.ResourceId.Coins).ToString(),
            MonoSingleton<GameController>.Instance.GetCoins());

        resourceData[2].Set(((int)BackofficeBraredexAnalytics.ResourceId.Stars).ToString(),
            MonoSingleton<GameController>.Instance.GetStars());

        resourceData[3].Set(((int)BackofficeBraredexAnalytics.ResourceId.Hearts).ToString(),
            MonoSingleton<GameController>.Instance.GetHearts());

        // Slot 4 reports the currency of the first stored event whose currency is not Stars, with
        // the player's balance in it; for example currency type 7 with a balance of 30 gives ("7",
        // 30).
        var save = MonoSingleton<StorageController>.Instance.data;
        var GlobalOffer = save.eventData.events.Find(x => x.currencyType != SoftCurrencyType.Stars);
        // With no such event, or no progress entry for its currency, slot 4 gets the id "-1" with
        // value -1.
        if (GlobalOffer != null)
        {
            var type = GlobalOffer.currencyType;
            ProgressData.CurrencyData cd = save.progressData.GetAllCurrency().Find(x => x.type == type);
            if (cd != null)
                resourceData[4].Set(((int)type).ToString(), cd.value);
            else
                resourceData[4].Set("-1", -1);
        }
        else
            resourceData[4].Set("-1", -1);

        resourceData[5].Set(((int)BackofficeBraredexAnalytics.ResourceId.Materials).ToString(),
            MonoSingleton<GameController>.Instance.GetCurrency(SoftCurrencyType.Materials));
    }
    #endregion

    #region session

    /// <summary>
    /// Emits nothing unless the last login response marked the player as new; registration_date is
    /// simply the current time in milliseconds.
    /// </summary>
    public void Registration()
    {
        if (IsNewUser)
        {
            var eventParams = new Backoffice.SessionEventParams.RegistrationEventParams();
            SetBaseData(eventParams);

            eventParams.registration_date = DateTimeUtils.GetCurrentTimeInMs();
            eventParams.main_level = MainLevel;
            analytics.AddEvent(eventParams);
        }
    }


    /// <summary>
    /// Reports the end of the previous session from the stored pause or quit time; nothing is sent
    /// while no time has been stored, because DisconnectTS then reads 0.
    /// </summary>
    public void Disconnect()
    {
        if (DisconnectTS > 0)
        {
            var eventParams = new Backoffice.SessionEventParams.DisconnectEventParams();
            SetBaseData(eventParams);

            // Replaces the current-time stamps from SetBaseData with the stored time, so the event
            // is dated when the app was left, not when it reopened.
            eventParams.client_ts = DisconnectTS;
            eventParams.event_ts = DisconnectTS;
            SetResourceData(eventParams.resourceData);
            eventParams.linked_player_id = GameServer.Instance.GetActualId;
            eventParams.main_level = MainLevel;
            // Queued through AddEventPreviusSession instead of AddEvent, the same route
            // ProgressFinishAbort uses. DisconnectTS is not reset here; it only changes on the
            // next pause or quit.
            analytics.AddEventPreviusSession(eventParams);
        }
    }

    /// <summary>
    /// Only base data and MainLevel vary; mobile_connect_type_id is fixed at 1 for every connect
    /// event.
    /// </summary>
    public void Connect()
    {
        var eventParams = new Backoffice.SessionEventParams.ConnectEventParams();
        SetBaseData(eventParams);
        eventParams.mobile_connect_type_id = 1;
        eventParams.main_level = MainLevel;
        analytics.AddEvent(eventParams);
    }

    /// <summary>
    /// Login carries device details, the time zone, both level values, the test flag, the bundle
    /// version and the resource snapshot.
    /// </summary>
    public void Login()
    {
        var eventParams = new Backoffice.SessionEventParams.LoginEventParams();

        SetBaseData(eventParams);
        eventParams.device_id = SystemInfo.deviceUniqueIdentifier;
        eventParams.device_description = AppUtils.GetDeviceModel();
        eventParams.device_advertising_id = AppUtils.GetAdvertisingId();
        eventParams.resolution = AppUtils.GetScreenResolutionString();
        // The offset is taken for the local current time, so it includes daylight saving when
        // active. A positive offset gets an explicit plus sign, a negative one keeps the minus
        // from the number, and zero gets neither: 3 gives "UTC+3", -5 gives "UTC-5", 0 gives
        // "UTC0", and 5.5 gives "UTC+5.5" in a culture whose decimal separator is a dot.
        double timezone = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalHours;
        eventParams.timezone = "UTC" + ((timezone > 0 ? "+" : string.Empty)) + timezone;
        eventParams.os_version = AppUtils.GetMobileOSVersion();
        eventParams.linked_player_id = GameServer.Instance.GetActualId;
        eventParams.main_level = MainLevel;
        eventParams.secondary_level = SecondaryLevel;
        // is_test_player is sent as 1 or 0 rather than as a bool.
        eventParams.is_test_player = GameController.Instance.GameSettings.IsTest ? 1 : 0;
        
        // The bundle version goes out under the key "bundle_ver" with the integer major bundle
        // version as value.
        eventParams.attributeData[(int) BackofficeBraredexAnalytics.LoginAttributeId.FB_bundle_ver].Set("bundle_ver", ResourceManager.GetGeneralSettings().MajorBundleVersionInt);
        
        SetResourceData(eventParams.resourceData);
        analytics.AddEvent(eventParams);
    }

    /// <summary>
    /// Builds a profile event from the name the player entered and the social id passed in;
    /// social_type_id defaults to 1.
    /// </summary>
    public void UserProfile(string id, int social_type_id = 1)
    {
        var eventParams = new Backoffice.SessionEventParams.UserProfileEventParams();

        SetBaseData(eventParams);
        eventParams.user_game_id = GameController.Instance.GetUserInput("name");
        eventParams.social_id = id;
        eventParams.social_type_id = social_type_id;

        // All six tournament score and position attributes get zero placeholders first, so they
        // are present even when no tournament is found below. The month position is set as the
        // text "0" while the others use the number 0, matching the ToString used for it further
        // down.
        eventParams.attributeData[(int) BackofficeBraredexAnalytics.UserProfileAttributeId.FB_day_scores].Set(
            string.Format("{0}_scores", TournamentEventItem.TournamentType.day.ToString()), 0);
        eventParams.attributeData[(int) BackofficeBraredexAnalytics.UserProfileAttributeId.FB_week_scores].Set(
            string.Format("{0}_scores", TournamentEventItem.TournamentType.week.ToString()), 0);
        eventParams.attributeData[(int) BackofficeBraredexAnalytics.UserProfileAttributeId.FB_month_scores].Set(
            string.Format("{0}_scores", TournamentEventItem.TournamentType.month.ToString()), 0);

        eventParams.attributeData[(int) BackofficeBraredexAnalytics.UserProfileAttributeId.FB_position_day].Set(
            string.Format("{0}_position", TournamentEventItem.TournamentType.day.ToString()), 0);
        eventParams.attributeData[(int) BackofficeBraredexAnalytics.UserProfileAttributeId.FB_position_week].Set(
            string.Format("{0}_position", TournamentEventItem.TournamentType.week.ToString()), 0);
        eventParams.attributeData[(int) BackofficeBraredexAnalytics.UserProfileAttributeId.FB_position_month].Set(
            string.Format("{0}_position", TournamentEventItem.TournamentType.month.ToString()), "0");

        EventItem eventItem;
        // Only a registered "Tournaments" event overwrites the placeholders. The cast throws if
        // that key maps to an item of another type, and if (tournament) skips the block when the
        // item converts to false.
        if (MonoSingleton<GameController>.Instance.EventController != null
            && MonoSingleton<GameController>.Instance.EventController.TryGetByKey("Tournaments", out eventItem))
        {
            TournamentEventItem tournament = (TournamentEventItem) eventItem;
            if (tournament)
            {
                TournamentPart dayTournament = tournament.GetTournamentPartByType(TournamentEventItem.TournamentType.day);
                TournamentPart weekTournament =
                    tournament.GetTournamentPartByType(TournamentEventItem.TournamentType.week);
                TournamentPart monthTournament =
                    tournament.GetTournamentPartByType(TournamentEventItem.TournamentType.month);

                eventParams.attributeData[(int) BackofficeBraredexAnalytics.UserProfileAttributeId.FB_day_scores]
                    .Set(dayTournament.Scores);
                eventParams.attributeData[(int) BackofficeBraredexAnalytics.UserProfileAttributeId.FB_week_scores]
                    .Set(weekTournament.Scores);
                eventParams.attributeData[(int) BackofficeBraredexAnalytics.UserProfileAttributeId.FB_month_scores]
                    .Set(monthTournament.Scores);

                eventParams.attributeData[(int) BackofficeBraredexAnalytics.UserProfileAttributeId.FB_position_day]
                    .Set(dayTournament.Position);
                eventParams.attributeData[(int) BackofficeBraredexAnalytics.UserProfileAttributeId.FB_position_week]
                    .Set(weekTournament.Position);
                eventParams.attributeData[(int) BackofficeBraredexAnalytics.UserProfileAttributeId.FB_position_month]
                    .Set(monthTournament.Position.ToString());

                // The three tournament ids become attribute keys with value 0; these slots are
                // written only inside this block.
                eventParams.attributeData[(int) BackofficeBraredexAnalytics.UserProfileAttributeId.FB_tournnment_id_day]
                    .Set(dayTournament.Id, 0);
                eventParams.attributeData[(int) BackofficeBraredexAnalytics.UserProfileAttributeId.FB_tournnment_id_week]
                    .Set(weekTournament.Id, 0);
                eventParams.attributeData[(int) BackofficeBraredexAnalytics.UserProfileAttributeId.FB_tournnment_id_month]
                    .Set(monthTournament.Id, 0);
            }
        }

        analytics.AddEvent(eventParams);
    }

    /// <summary>
    /// Records a level change with the resource snapshot; the level type id comes from
    /// AnalyticsConstants for the given Match3Type.
    /// </summary>
    public void SetLevel(Match3Type type, string key, int level)
    {
        var eventParams = new Backoffice.SessionEventParams.SetLevelEventParams();

        SetBaseData(eventParams);
        SetResourceData(eventParams.resourceData);

        eventParams.level_id = level;
        eventParams.level_type_id = AnalyticsConstants.GetLevelTypeId(type);
        analytics.AddEvent(eventParams);
    }

    public void SendTransaction(IAPProduct iapProduct)
    {
        // A previous product is looked up only for offer products that name a PreviousKey;
        // otherwise prevIAPProduct stays null and the offer fields below are skipped.
        IAPProduct prevIAPProduct = iapProduct.IsOfferProduct && !string.IsNullOrEmpty(iapProduct.PreviousKey)
            ? MonoSingleton<IapController>.Instance.ProductsStorage.GetItemByProductKey(iapProduct.PreviousKey)
            : null;

        int coinValue = iapProduct.GetTotalCoinsValue();
        // isSegmentOffer also needs the lookup to have found a product, so an unknown PreviousKey
        // is treated like a plain product.
        bool isSegmentOffer = iapProduct.IsOfferProduct && prevIAPProduct != null;

        var eventParams = new Backoffice.SessionEventParams.SendTransactionEventParams();

        SetBaseData(eventParams);
        eventParams.deposit_amount = iapProduct.GetPrice();
        eventParams.deposit_currency = iapProduct.GetCurrency();
        // Only this method calls GenerateInternalId; ResultTransaction and DepositTrigger call
        // GetInternalId with the same product key.
        eventParams.internal_transaction_id =
            MonoSingleton<IapController>.Instance.Internal.GenerateInternalId(iapProduct.Key);
        eventParams.offer_id = iapProduct.Key;
        eventParams.receive_amount_1 = coinValue;

        if (isSegmentOffer)
        {
            // bonus_amount_1 is the coin difference to the previous product: an offer granting
            // 1200 coins whose previous product grants 1000 reports 200, and an offer granting
            // fewer coins reports a negative number.
            eventParams.bonus_amount_1 = coinValue - prevIAPProduct.GetTotalCoinsValue();
            ISpecialOfferProduct prevISpecialOffer = MonoSingleton<GameController>.Instance.SpecialOffers
                .GetSpecialOffersProducts()
                .FirstOrDefault(x => x.GetProductKey() == prevIAPProduct.Key);
            // The segment id is filled only when the previous product belongs to a special offer
            // of the AdvancedStoreSpecialOffer type; otherwise offer_segment_id keeps its default.
            if (prevISpecialOffer != null && prevISpecialOffer is AdvancedStoreSpecialOffer)
            {
                AdvancedStoreSpecialOffer prevOffer = prevISpecialOffer as AdvancedStoreSpecialOffer;
                eventParams.offer_segment_id = prevOffer.currentSegmentOfferID;
            }

            // original_offer_amount carries the previous product's price next to this product's
            // deposit_amount.
            eventParams.original_offer_amount = prevIAPProduct.GetPrice();
        }

        eventParams.attributeData[(int) BackofficeBraredexAnalytics.SendTransactionAttributeId.price_usd].Set("price_usd",
            iapProduct.PriceUSD);
        // The A/B group name and variant become the key and value of the ab_group slot.
        eventParams.attributeData[(int) BackofficeBraredexAnalytics.SendTransactionAttributeId.ab_group].Set(
            MonoSingleton<Match3AnalyiticsController>.Instance.abGroupName,
            MonoSingleton<Match3AnalyiticsController>.Instance.abGroupVariant);

        SetResourceData(eventParams.resourceData);
        // payment_method_id comes from the active payment system of the IapController.
        eventParams.payment_method_id = MonoSingleton<IapController>.Instance.PaymentSystem.GetPaymentMethodId();
        eventParams.main_level = MainLevel;

        analytics.AddEvent(eventParams);
    }

    /// <summary>
    /// Reports a purchase outcome using the internal id looked up for the product key, the store's
    /// paymentId as external id, and the result enum as its integer value.
    /// </summary>
    public void ResultTransaction(IAPProduct iapProduct, TXN_RESULT result, string purchaseName, string paymentId, bool test = false)
    {
        IAPProduct prevIAPProduct = iapProduct.IsOfferProduct && !string.IsNullOrEmpty(iapProduct.PreviousKey)
            ? MonoSingleton<IapController>.Instance.ProductsStorage.GetItemByProductKey(iapProduct.PreviousKey)
            : null;

        int coinValue = iapProduct.GetTotalCoinsValue();

        var eventParams = new Backoffice.SessionEventParams.TransactionResultEventParams();
        SetBaseData(eventParams);

        eventParams.internal_transaction_id =
            MonoSingleton<IapController>.Instance.Internal.GetInternalId(iapProduct.Key);
        eventParams.external_transaction_id = paymentId;
        eventParams.transaction_status_id = (int) result;
        eventParams.main_level = MainLevel;
        eventParams.deposit_amount = iapProduct.GetPrice();
        eventParams.deposit_currency = iapProduct.GetCurrency();
        eventParams.offer_id = iapProduct.Key;
        eventParams.receive_amount_1 = coinValue;
        // Same offer handling as SendTransaction, except that original_offer_amount is not set
        // here.
        if (iapProduct.IsOfferProduct && prevIAPProduct != null)
        {
            eventParams.bonus_amount_1 = coinValue - prevIAPProduct.GetTotalCoinsValue();
            ISpecialOfferProduct prevISpecialOffer = MonoSingleton<GameController>.Instance.SpecialOffers
                .GetSpecialOffersProducts().FirstOrDefault(x => x.GetProductKey() == prevIAPProduct.Key);
            if (prevISpecialOffer != null && prevISpecialOffer is AdvancedStoreSpecialOffer)
            {
                AdvancedStoreSpecialOffer prevOffer = prevISpecialOffer as AdvancedStoreSpecialOffer;
                eventParams.offer_segment_id = prevOffer.currentSegmentOfferID;
            }
        }

        // Ties the transaction to the level currently loaded. LevelKey falls back to an empty
        // string for the internal-id lookup.
        Match3Type match3type = LevelLoadController.Match3Type;
        string key = LevelLoadController.LevelKey ?? string.Empty;
        int level = MonoSingleton<GameController>.Instance.GetMatch3Level(LevelLoadController.LevelKey,
            LevelLoadController.Match3Type);
        string keyId = match3Internal.GetInternalId(match3type, key, level);
        // The keyid attribute is written only when Match3Internal returns a non-empty id, with the
        // id as key and 0 as value.
        if (!string.IsNullOrEmpty(keyId))
            eventParams.attributeData[(int) BackofficeBraredexAnalytics.TransactionResultAttributeId.FB_keyid].Set(keyId,
                0);
        
        // A/B group data is added only while a Match3AnalyiticsController instance exists.
        if (MonoSingleton<Match3AnalyiticsController>.HasInstance)
            eventParams.attributeData[(int)BackofficeBraredexAnalytics.TransactionResultAttributeId.FB_ab_group].Set(MonoSingleton<Match3AnalyiticsController>.Instance.abGroupName,
                MonoSingleton<Match3AnalyiticsController>.Instance.abGroupVariant);


        // The USD price is recorded under "price_usd" alongside the local deposit amount and
        // currency set above.
        eventParams.attributeData[(int) BackofficeBraredexAnalytics.TransactionResultAttributeId.price_usd].Set(
            "price_usd", iapProduct.PriceUSD);
        SetResourceData(eventParams.resourceData);
        analytics.AddEvent(eventParams);
    }
    #endregion

    #region Get/Set Instance
    /// <summary>
    /// Delegates to Match3Internal.ClearId for the same (type, key, level) triple that
    /// GetInternalId uses elsewhere in this class.
    /// </summary>
    public void ClearLevelInstance(Match3Type type, string key, int level)
    {
        match3Internal.ClearId(type, key, level);
    }

    /// <summary>
    /// Stores the triple as a new LevelCondition on Match3Internal; GetLastLevel returns that
    /// object until the next call replaces it.
    /// </summary>
    public void SetLastLevel(Match3Type type, string key, int level)
    {
        match3Internal.LastLevel = new LevelCondition
        {
            match3Type = type,
            match3TypeKey = key,
            match3Level = level
        };
    }

    public LevelCondition GetLastLevel()
    {
        return match3Internal.LastLevel;
    }
    #endregion

    /// <summary>
    /// Returns the Additional-type level under the key "Materials" once at least one area in the
    /// saved data is unlocked, and 0 while none is.
    /// </summary>
    public int SecondaryLevel
    {
        get
        {
            bool isFreshLocation = MonoSingleton<StorageController>.Instance.data.areaData.areas.FindIndex(x => x.unlocked) != -1;
            return isFreshLocation ? MonoSingleton<GameController>.Instance.GetMatch3Level("Materials", Match3Type.Additional) : 0;
        }
    }

    /// <summary>
    /// The Default-type level under an empty key; most events copy it into main_level.
    /// </summary>
    public int MainLevel
    {
        get
        {
            return MonoSingleton<GameController>.Instance.GetMatch3Level(string.Empty, Match3Type.Default);
        }
    }


    #region Progress
 
    public void ProgressStart(int progressType, TrackLevelData data)
    {
        // Level tasks come from the level definition for data.levelId; only each entry's Value
        // pair is used, as task id and required amount.
        Dictionary<string, KeyValuePair<int, int>> levelTasks = LevelLoadController.GetLevelTasks(data.levelId);


            var eventParams = new Backoffice.SessionEventParams.ProgressStartEventParams();
        SetBaseData(eventParams);
        eventParams.category_type = "Match3";
        // category_id joins type and key with an underscore; keyid is the Match3Internal id for
        // the same level, also repeated in the FB_keyid attribute below.
        eventParams.category_id = string.Format("{0}_{1}", data.type, data.key);
        eventParams.keyid = match3Internal.GetInternalId(data.type, data.key, data.levelId);
        eventParams.is_time_depended = 0;
        eventParams.keyname = data.levelId.ToString();
        eventParams.main_level = MainLevel;
        eventParams.secondary_level = SecondaryLevel;
        // progressType comes from the caller and is sent as text.
        eventParams.progress_type = progressType.ToString();
        eventParams.quest_order_id = 1;
        // The move budget is read from the currently loaded level balance, not from data.
        eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProgressStartAttributeId.FB_moves_count].Set("Moves", LevelLoadController.currLevelBalance.steps);

        // Task attributes fill consecutive slots from FB_task1_key in the dictionary's enumeration
        // order: with two tasks, the first goes to FB_task1_key and the second to FB_task1_key +
        // 1, each keyed by the task name from the task database with its required amount.
        int i = 0;
        foreach (var task in levelTasks)
        {
            eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProgressStartAttributeId.FB_task1_key + i++]
                .Set(TaskDatabase.GetNameByID(task.Value.Key), task.Value.Value);
        }

        eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProgressStartAttributeId.bundle_ver].Set("bundle_ver", ResourceManager.GetGeneralSettings().MajorBundleVersionInt);
        // Tickets are always reported as 0 here.
        eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProgressStartAttributeId.FB_ticket_max].Set("Tickets", 0);
        eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProgressStartAttributeId.FB_LevelVersion].Set("LevelVersion", data.levelVersion);
        eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProgressStartAttributeId.FB_keyid].Set(match3Internal.GetInternalId(data.type, data.key, data.levelId), 0);
        eventParams.attributeData[(int)BackofficeBraredexAnalytics.ProgressStartAttributeId.FB_ab_group].Set(data.ABGroupName, data.ABVariant);
        // The booster slots are written after SetResourceData, so on any index both touch the
        // booster value remains; MixForce is always 0.
        SetResourceData(eventParams.resourceData);
        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressStartResourceId.BoosterHammer].Set(((int) BackofficeBraredexAnalytics.ResourceId.BoosterHammer).ToString(), MonoSingleton<GameController>.Instance.GetBoosterCount(BoosterType.Hammer));
        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressStartResourceId.BoosterMixForce].Set(((int) BackofficeBraredexAnalytics.ResourceId.BoosterMixForce).ToString(), 0);
        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressStartResourceId.BoosterBomb].Set(((int) BackofficeBraredexAnalytics.ResourceId.BoosterBomb).ToString(), MonoSingleton<GameController>.Instance.GetBoosterCount(BoosterType.TwoBombs));
        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressStartResourceId.BoosterPropeller].Set(((int) BackofficeBraredexAnalytics.ResourceId.BoosterPropeller).ToString(), MonoSingleton<GameController>.Instance.GetBoosterCount(BoosterType.Lightning));
        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressStartResourceId.BoosterDiskoPropeller].Set(((int) BackofficeBraredexAnalytics.ResourceId.BoosterDiskoPropeller).ToString(), MonoSingleton<GameController>.Instance.GetBoosterCount(BoosterType.DynamiteAndLightning));
        analytics.AddEvent(eventParams);
    }

    /// <summary>
    /// Describes a level left without a normal finish: state is fixed at 3 and progress_type at the
    /// Shop status, and the event goes through AddEventPreviusSession like Disconnect.
    /// </summary>
    public void ProgressFinishAbort(TrackLevelData data)
    {
        var eventParams = new Backoffice.SessionEventParams.ProgressFinishEventParams();
        SetBaseData(eventParams);
        eventParams.category_type = "Match3";
        eventParams.category_id = string.Format("{0}_{1}", data.type, data.key);
        eventParams.keyid = match3Internal.GetInternalId(data.type, data.key, data.levelId);
        eventParams.is_time_depended = 0;
        eventParams.keyname = data.levelId.ToString();
        eventParams.main_level = MainLevel;
        eventParams.state = 3;
        eventParams.progress_type = ((int) ProgressStatus.Shop).ToString();
        eventParams.quest_order_id = 1;
        eventParams.secondary_level = SecondaryLevel;
        eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProgressFinishAttributeId.bundle_ver].Set("bundle_ver", ResourceManager.GetGeneralSettings().MajorBundleVersionInt);
        eventParams.attributeData[(int)BackofficeBraredexAnalytics.ProgressFinishAttributeId.FB_status_ticket_1].Set("1", "0");
        // The attempts count is read from the game's stored fail counter for this key and type,
        // not from data.
        eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProgressFinishAttributeId.FB_LevelAttemptsCount].Set("LevelAttemptsCount", MonoSingleton<GameController>.Instance.GetMatch3Fails(data.key, data.type));
        SetResourceData(eventParams.resourceData);

        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.BoosterHammer].Set(((int) BackofficeBraredexAnalytics.ResourceId.BoosterHammer).ToString(), MonoSingleton<GameController>.Instance.GetBoosterCount(BoosterType.Hammer));
        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.BoosterMixForce].Set(((int) BackofficeBraredexAnalytics.ResourceId.BoosterMixForce).ToString(), 0);
        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.BoosterBomb].Set(((int) BackofficeBraredexAnalytics.ResourceId.BoosterBomb).ToString(), MonoSingleton<GameController>.Instance.GetBoosterCount(BoosterType.TwoBombs));
        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.BoosterPropeller].Set(((int) BackofficeBraredexAnalytics.ResourceId.BoosterPropeller).ToString(), MonoSingleton<GameController>.Instance.GetBoosterCount(BoosterType.Lightning));
        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.BoosterDiskoPropeller].Set(((int) BackofficeBraredexAnalytics.ResourceId.BoosterDiskoPropeller).ToString(), MonoSingleton<GameController>.Instance.GetBoosterCount(BoosterType.DynamiteAndLightning));
        // Hammer uses come from data.boosterUsed, defaulting to 0 when it holds no Hammer entry.
        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.FB_resource_use_3].Set(BackofficeBraredexAnalytics.ResourceId.BoosterHammer.ToString(), data.boosterUsed.ContainsKey(BoosterType.Hammer) ? data.boosterUsed[BoosterType.Hammer] : 0);

        // Tournament and bank data are added only when an EventController exists.
        EventItem eventItem;
        if (MonoSingleton<GameController>.Instance.EventController != null)
        {
            if (MonoSingleton<GameController>.Instance.EventController.TryGetByKey("Tournaments", out eventItem))
            {
                TournamentEventItem tournament = (TournamentEventItem) eventItem;
                if (tournament)
                {
                    TournamentPart dayTournament = tournament.GetTournamentPartByType(TournamentEventItem.TournamentType.day);
                    TournamentPart weekTournament = tournament.GetTournamentPartByType(TournamentEventItem.TournamentType.week);
                    TournamentPart monthTournament = tournament.GetTournamentPartByType(TournamentEventItem.TournamentType.month);

                    eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProgressFinishAttributeId.FB_tournnment_id_day].Set(dayTournament.Id, 0);
                    eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProgressFinishAttributeId.FB_tournnment_id_week].Set(weekTournament.Id, 0);
                    eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProgressFinishAttributeId.FB_tournnment_id_month].Set(monthTournament.Id, 0);

                    // Positions are sent as the key text with value 0, while scores go into
                    // resource slots keyed by the part's type name, for example "day_scores" for
                    // the day part.
                    eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProgressFinishAttributeId.FB_position_day].Set(dayTournament.Position.ToString(), 0);
                    eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProgressFinishAttributeId.FB_position_week].Set(weekTournament.Position.ToString(), 0);
                    eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProgressFinishAttributeId.FB_position_month].Set(monthTournament.Position.ToString(), 0);

                    eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.TournamentScoresDay]
                        .Set(string.Format("{0}_scores", dayTournament.type.ToString()), dayTournament.Scores);
                    eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.TournamentScoresWeek]
                        .Set(string.Format("{0}_scores", weekTournament.type.ToString()), weekTournament.Scores);
                    eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.TournamentScoresMonth]
                        .Set(string.Format("{0}_scores", monthTournament.type.ToString()), monthTournament.Scores);
                }
            }

            // The || short-circuits: PandaBank is tried first and SuperPandaBank only if it is
            // missing, and eventItem holds whichever was found; the cast throws if that item is
            // not a PiggyBankEventItem.
            if (MonoSingleton<GameController>.Instance.EventController.TryGetByKey("PandaBank", out eventItem) ||
                MonoSingleton<GameController>.Instance.EventController.TryGetByKey("SuperPandaBank", out eventItem))
            {
                PiggyBankEventItem piggyBank = (PiggyBankEventItem) eventItem;
                eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.PandaBank].Set("panda_bank", piggyBank.Balance);
            }
        }
        analytics.AddEventPreviusSession(eventParams);
    }

    /// <summary>
    /// Sends a rank-type finish event with no level attached: no category_id, keyid or state is
    /// set, and it goes through AddEvent.
    /// </summary>
    public void ProgressFinishRank()
    {
        var eventParams = new Backoffice.SessionEventParams.ProgressFinishEventParams();
        SetBaseData(eventParams);
        eventParams.progress_type = ((int) ProgressStatus.RANK).ToString();
        eventParams.category_type = "Match3";
        eventParams.main_level = MainLevel;
        eventParams.secondary_level = SecondaryLevel;
        // Ticket 1 is always reported with key "1" and value "0" here.
        eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProgressFinishAttributeId.FB_status_ticket_1].Set("1", "0");
        SetResourceData(eventParams.resourceData);

        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.BoosterHammer].Set(((int) BackofficeBraredexAnalytics.ResourceId.BoosterHammer).ToString(), MonoSingleton<GameController>.Instance.GetBoosterCount(BoosterType.Hammer));
        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.BoosterMixForce].Set(((int) BackofficeBraredexAnalytics.ResourceId.BoosterMixForce).ToString(), 0);
        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.BoosterBomb].Set(((int) BackofficeBraredexAnalytics.ResourceId.BoosterBomb).ToString(), MonoSingleton<GameController>.Instance.GetBoosterCount(BoosterType.TwoBombs));
        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.BoosterPropeller].Set(((int) BackofficeBraredexAnalytics.ResourceId.BoosterPropeller).ToString(), MonoSingleton<GameController>.Instance.GetBoosterCount(BoosterType.Lightning));
        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.BoosterDiskoPropeller].Set(((int) BackofficeBraredexAnalytics.ResourceId.BoosterDiskoPropeller).ToString(), MonoSingleton<GameController>.Instance.GetBoosterCount(BoosterType.DynamiteAndLightning));

        EventItem eventItem;
        if (MonoSingleton<GameController>.Instance.EventController != null &&
            MonoSingleton<GameController>.Instance.EventController.TryGetByKey("Tournaments", out eventItem))
        {
            TournamentEventItem tournament = (TournamentEventItem) eventItem;
            if (tournament)
            {
                TournamentPart dayTournament = tournament.GetTournamentPartByType(TournamentEventItem.TournamentType.day);
                TournamentPart weekTournament = tournament.GetTournamentPartByType(TournamentEventItem.TournamentType.week);
                TournamentPart monthTournament = tournament.GetTournamentPartByType(TournamentEventItem.TournamentType.month);

                eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProgressFinishAttributeId.FB_tournnment_id_day].Set(dayTournament.Id, 0);
                eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProgressFinishAttributeId.FB_tournnment_id_week].Set(weekTournament.Id, 0);
                eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProgressFinishAttributeId.FB_tournnment_id_month].Set(monthTournament.Id, 0);

                eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProgressFinishAttributeId.FB_position_day].Set(dayTournament.Position.ToString(), 0);
                eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProgressFinishAttributeId.FB_position_week].Set(weekTournament.Position.ToString(), 0);
                eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProgressFinishAttributeId.FB_position_month].Set(monthTournament.Position.ToString(), 0);

                eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.TournamentScoresDay]
                    .Set(string.Format("{0}_scores", dayTournament.type.ToString()), dayTournament.Scores);
                eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.TournamentScoresWeek]
                    .Set(string.Format("{0}_scores", weekTournament.type.ToString()), weekTournament.Scores);
                eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.TournamentScoresMonth]
                    .Set(string.Format("{0}_scores", monthTournament.type.ToString()), monthTournament.Scores);
            }
        }
        analytics.AddEvent(eventParams);
    }

    public void ProgressFinish(int progressType, TrackLevelData data)
    {
        var eventParams = new Backoffice.SessionEventParams.ProgressFinishEventParams();
        SetBaseData(eventParams);

        Dictionary<string, KeyValuePair<int, int>> levelTasks = LevelLoadController.GetLevelTasks(data.levelId);


        eventParams.category_type = "Match3";
        eventParams.category_id = string.Format("{0}_{1}", data.type, data.key);
        eventParams.keyid = match3Internal.GetInternalId(data.type, data.key, data.levelId);
        // finishRate is treated as a fraction: 0.756 becomes "75.60%" with two decimals, in a
        // culture whose decimal separator is a dot.
        eventParams.finish_rate = string.Format("{0:F2}%", data.finishRate * 100); 
        eventParams.is_time_depended = 0;
        eventParams.keyname = data.levelId.ToString();
        eventParams.main_level = MainLevel;
        // QUIT takes precedence: an exited level reports QUIT even if completed is set; otherwise
        // completed chooses between WIN and LOSE.
        eventParams.state = data.exit ? (int)ProgressStatus.QUIT : (data.completed ? (int)ProgressStatus.WIN : (int)ProgressStatus.LOSE);
        eventParams.progress_type = progressType.ToString();
        eventParams.quest_order_id = 1;
        eventParams.secondary_level = SecondaryLevel;
        eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProgressFinishAttributeId.FB_moves_count].Set("Moves", data.movesSpent);
        // Collected amounts fill attribute slots from index 2 upward in task order; with three
        // tasks they land in slots 2, 3 and 4, and a task with no matching goal in data.goals
        // reports 0.
        int i = 2;
        foreach (var task in levelTasks)
        {
            string keyName = TaskDatabase.GetNameByID(task.Value.Key);
            CollectingTask progressTask = data.goals.Find(x => x.TargetId == task.Value.Key);
            eventParams.attributeData[i++].Set(keyName, progressTask == null ? 0 : progressTask.Collected);
        }
        eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProgressFinishAttributeId.bundle_ver].Set("bundle_ver", ResourceManager.GetGeneralSettings().MajorBundleVersionInt);
        // Ticket 1 is the amount received under currency id 1, or "0" when there is none.
        eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProgressFinishAttributeId.FB_status_ticket_1].Set("1", data.currencyReceived.ContainsKey(1) ? data.currencyReceived[1].ToString() : "0");
        // Ticket 2 is the first received entry whose key is not 1; with none, FirstOrDefault
        // yields the default pair, so the slot is set to ("0", 0).
        KeyValuePair<int, int> specialOfferReward = data.currencyReceived.FirstOrDefault(x => x.Key != 1);
        eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProgressFinishAttributeId.FB_status_ticket_2].Set(specialOfferReward.Key.ToString(), specialOfferReward.Value);
        eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProgressFinishAttributeId.FB_LevelVersion].Set("LevelVersion", data.levelVersion);
        // Attempts, A/B group and tournament scores here come from data, unlike
        // ProgressFinishAbort, which reads attempts from the game's fail counter.
        eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProgressFinishAttributeId.FB_LevelAttemptsCount].Set("LevelAttemptsCount", data.levelAttemptsCount);
        eventParams.attributeData[(int)BackofficeBraredexAnalytics.ProgressFinishAttributeId.FB_ab_group].Set(data.ABGroupName, data.ABVariant);
        eventParams.attributeData[(int)BackofficeBraredexAnalytics.ProgressFinishAttributeId.FB_tournament_scores].Set("tournaments_scores", data.tournament_scores);


        // Bomb counts are joined into one attribute key: keys 0 and 2 with counts 3 and 1 give
        // "bombs1_3|bombs3_1|", each entry followed by a pipe, and no bombs give an empty key.
        StringBuilder builder = new StringBuilder();
        foreach (var t in data.bombs)
            builder.Append(string.Format("bombs{0}_{1}|", (int)t.Key + 1, t.Value));
        eventParams.attributeData[(int)BackofficeBraredexAnalytics.ProgressFinishAttributeId.FB_bombs].Set(builder.ToString(), 0);
        
        SetResourceData(eventParams.resourceData);
        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.BoosterHammer].Set(((int) BackofficeBraredexAnalytics.ResourceId.BoosterHammer).ToString(), MonoSingleton<GameController>.Instance.GetBoosterCount(BoosterType.Hammer));
        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.BoosterMixForce].Set(((int) BackofficeBraredexAnalytics.ResourceId.BoosterMixForce).ToString(), 0);
        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.BoosterBomb].Set(((int) BackofficeBraredexAnalytics.ResourceId.BoosterBomb).ToString(), MonoSingleton<GameController>.Instance.GetBoosterCount(BoosterType.TwoBombs));
        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.BoosterPropeller].Set(((int) BackofficeBraredexAnalytics.ResourceId.BoosterPropeller).ToString(), MonoSingleton<GameController>.Instance.GetBoosterCount(BoosterType.Lightning));
        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.BoosterDiskoPropeller].Set(((int) BackofficeBraredexAnalytics.ResourceId.BoosterDiskoPropeller).ToString(), MonoSingleton<GameController>.Instance.GetBoosterCount(BoosterType.DynamiteAndLightning));
        // data.boosterUsed must contain a Hammer entry here; there is no fallback to 0 as in
        // ProgressFinishAbort.
        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.FB_resource_use_3].Set(BackofficeBraredexAnalytics.ResourceId.BoosterHammer.ToString(), data.boosterUsed[BoosterType.Hammer]);
        // Step purchases and coins spent during the level fill the two in-level purchase slots.
        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.FB_resource_in_buy_1].Set(5.ToString(), data.stepPurchases);
        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.FB_resource_in_buy_2].Set(((int) BackofficeBraredexAnalytics.ResourceId.Coins).ToString(), data.coinsSpent);

        EventItem eventItem;
        if (MonoSingleton<GameController>.Instance.EventController != null)
        {
            if (MonoSingleton<GameController>.Instance.EventController.TryGetByKey("Tournaments", out eventItem))
            {
                TournamentEventItem tournament = (TournamentEventItem) eventItem;
                if (tournament)
                {
                    TournamentPart dayTournament = tournament.GetTournamentPartByType(TournamentEventItem.TournamentType.day);
                    TournamentPart weekTournament = tournament.GetTournamentPartByType(TournamentEventItem.TournamentType.week);
                    TournamentPart monthTournament = tournament.GetTournamentPartByType(TournamentEventItem.TournamentType.month);

                    eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProgressFinishAttributeId.FB_tournnment_id_day].Set(dayTournament.Id, 0);
                    eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProgressFinishAttributeId.FB_tournnment_id_week].Set(weekTournament.Id, 0);
                    eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProgressFinishAttributeId.FB_tournnment_id_month].Set(monthTournament.Id, 0);

                    eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProgressFinishAttributeId.FB_position_day].Set(dayTournament.Position.ToString(), 0);
                    eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProgressFinishAttributeId.FB_position_week].Set(weekTournament.Position.ToString(), 0);
                    eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProgressFinishAttributeId.FB_position_month].Set(monthTournament.Position.ToString(), 0);

                    eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.TournamentScoresDay]
                        .Set(string.Format("{0}_scores", dayTournament.type.ToString()), dayTournament.Scores);
                    eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.TournamentScoresWeek]
                        .Set(string.Format("{0}_scores", weekTournament.type.ToString()), weekTournament.Scores);
                    eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.TournamentScoresMonth]
                        .Set(string.Format("{0}_scores", monthTournament.type.ToString()), monthTournament.Scores);
                }
            }

            if (MonoSingleton<GameController>.Instance.EventController.TryGetByKey("PandaBank", out eventItem) ||
                MonoSingleton<GameController>.Instance.EventController.TryGetByKey("SuperPandaBank", out eventItem))
            {
                PiggyBankEventItem piggyBank = (PiggyBankEventItem) eventItem;
                eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.PandaBank].Set("panda_bank", piggyBank.Balance);
            }
        }

        // The zero check keeps x_booster_speed out of a division when it is 0; the division is
        // done before the multiplication by 100.
        if (data.x_booster_speed != 0)
        {
            eventParams.bonus_fill_factor = data.x_booster_fill_count/data.x_booster_speed*100;
        }
        else
        {
            eventParams.bonus_fill_factor = 0;
        }

        // Tile ratios are written only into slots that exist for their key; a null slot is
        // skipped.
        foreach (var item in data.tilesRatio)
        {
            Backoffice.SessionData.CustomSessionParam cs = eventParams.fruitProbabiltyData[item.Key];
            if(cs != null)
                cs.Set(item.Value);
        }
        
        analytics.AddEvent(eventParams);
    }

    #endregion

    #region quest
    /// <summary>
    /// Starts a quest progress record; keyid is "Quest_" followed by task type and task id, so type
    /// "build" and id "7" give "Quest_build_7".
    /// </summary>
    public void ProgressQuestStart(TrackQuestData data)
    {
        var eventParams = new Backoffice.SessionEventParams.ProgressStartEventParams();
        SetBaseData(eventParams);
        eventParams.category_type = "Quest";
        eventParams.category_id = data.taskType;
        eventParams.is_time_depended = 0;
        eventParams.keyid = $"{"Quest"}_{data.taskType}_{data.taskId}";
        eventParams.keyname = data.taskId;
        // progress_type is the integer of the QUIT status, sent as text.
        eventParams.progress_type = ((int) ProgressStatus.QUIT).ToString();
        eventParams.quest_order_id = 1;
        eventParams.main_level = MainLevel;
        eventParams.secondary_level = SecondaryLevel;

        eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProgressFinishAttributeId.bundle_ver].Set("bundle_ver", ResourceManager.GetGeneralSettings().MajorBundleVersionInt);
        // Only the first entry of currencySpent is used; its key is cast to a soft-currency type
        // to find the product name used as the attribute key, with the spent amount as value.
        var costResource = data.currencySpent.FirstOrDefault();
        eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProgressQuestStartAttributeId.usd_payment].Set(AnalyticsConstants.GetProductByCurrency((SoftCurrencyType) costResource.Key).Value, costResource.Value);

        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressStartResourceId.BoosterHammer].Set(((int) BackofficeBraredexAnalytics.ResourceId.BoosterHammer).ToString(), MonoSingleton<GameController>.Instance.GetBoosterCount(BoosterType.Hammer));
        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressStartResourceId.BoosterMixForce].Set(((int) BackofficeBraredexAnalytics.ResourceId.BoosterMixForce).ToString(), 0);
        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressStartResourceId.BoosterBomb].Set(((int) BackofficeBraredexAnalytics.ResourceId.BoosterBomb).ToString(), MonoSingleton<GameController>.Instance.GetBoosterCount(BoosterType.TwoBombs));
        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressStartResourceId.BoosterPropeller].Set(((int) BackofficeBraredexAnalytics.ResourceId.BoosterPropeller).ToString(), MonoSingleton<GameController>.Instance.GetBoosterCount(BoosterType.Lightning));
        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressStartResourceId.BoosterDiskoPropeller].Set(((int) BackofficeBraredexAnalytics.ResourceId.BoosterDiskoPropeller).ToString(), MonoSingleton<GameController>.Instance.GetBoosterCount(BoosterType.DynamiteAndLightning));
        // Here SetResourceData runs after the booster slots, so it wins on any index both write,
        // the reverse of the order in the level progress methods.
        SetResourceData(eventParams.resourceData);
        analytics.AddEvent(eventParams);
    }

    /// <summary>
    /// Marks a quest as won with a fixed "100%" finish rate and the Shop progress type; a bank
    /// balance is added when a bank event exists, and no tournament fields are set.
    /// </summary>
    public void ProgressQuestFinish(TrackQuestData data)
    {
        var eventParams = new Backoffice.SessionEventParams.ProgressFinishEventParams();
        SetBaseData(eventParams);
        eventParams.category_type = "Quest";
        eventParams.category_id = data.taskType;
        eventParams.is_time_depended = 0;
        eventParams.keyid = $"{"Quest"}_{data.taskType}_{data.taskId}";
        eventParams.finish_rate = "100%";
        eventParams.keyname = data.taskId;
        eventParams.progress_type = ((int) ProgressStatus.Shop).ToString();
        eventParams.quest_order_id = 1;
        eventParams.main_level = MainLevel;
        eventParams.state = (int) ProgressStatus.WIN;
        eventParams.secondary_level = SecondaryLevel;

        eventParams.attributeData[(int)BackofficeBraredexAnalytics.ProgressFinishAttributeId.bundle_ver].Set("bundle_ver", ResourceManager.GetGeneralSettings().MajorBundleVersionInt);
        eventParams.attributeData[(int)BackofficeBraredexAnalytics.ProgressFinishAttributeId.FB_status_ticket_1].Set("1", "0");
        var costResource = data.currencySpent.FirstOrDefault();
        eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProgressQuestFinishAttributeId.usd_payment].Set(AnalyticsConstants.GetProductByCurrency((SoftCurrencyType) costResource.Key).Value, costResource.Value);

        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.BoosterHammer].Set(((int) BackofficeBraredexAnalytics.ResourceId.BoosterHammer).ToString(), MonoSingleton<GameController>.Instance.GetBoosterCount(BoosterType.Hammer));
        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.BoosterMixForce].Set(((int) BackofficeBraredexAnalytics.ResourceId.BoosterMixForce).ToString(), 0);
        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.BoosterBomb].Set(((int) BackofficeBraredexAnalytics.ResourceId.BoosterBomb).ToString(), MonoSingleton<GameController>.Instance.GetBoosterCount(BoosterType.TwoBombs));
        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.BoosterPropeller].Set(((int) BackofficeBraredexAnalytics.ResourceId.BoosterPropeller).ToString(), MonoSingleton<GameController>.Instance.GetBoosterCount(BoosterType.Lightning));
        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.BoosterDiskoPropeller].Set(((int) BackofficeBraredexAnalytics.ResourceId.BoosterDiskoPropeller).ToString(), MonoSingleton<GameController>.Instance.GetBoosterCount(BoosterType.DynamiteAndLightning));

        EventItem eventItem;
        if (MonoSingleton<GameController>.Instance.EventController != null)
        {
            if (MonoSingleton<GameController>.Instance.EventController.TryGetByKey("PandaBank", out eventItem) ||
                MonoSingleton<GameController>.Instance.EventController.TryGetByKey("SuperPandaBank", out eventItem))
            {
                PiggyBankEventItem piggyBank = (PiggyBankEventItem) eventItem;
                eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.PandaBank].Set("panda_bank", piggyBank.Balance);
            }
        }
        // SetResourceData runs last, after the booster and bank slots above.
        SetResourceData(eventParams.resourceData);
        analytics.AddEvent(eventParams);
    }

    #endregion

    public void ProductMovements(int productId, string productName, int movement_source_type_id, int product_action_id, int amount, int priceCoins = 0, 
        string offerId = "", string movement_source_id = "", bool isReward = false, string ads_placement ="")
    {
        // The current level context is read first; it supplies the default source id and the keyid
        // lookup.
        int level = LevelLoadController.CurrentLevel;
        Match3Type match3Type = LevelLoadController.Match3Type;
        string key = LevelLoadController.LevelKey ?? string.Empty;
        var eventParams = new Backoffice.SessionEventParams.ProductMovementEventParams();
        SetBaseData(eventParams);
        eventParams.main_level = MainLevel;
        eventParams.secondary_level = SecondaryLevel;
        // An empty movement_source_id falls back to the current level number as text.
        eventParams.movement_source_id = string.IsNullOrEmpty(movement_source_id) ? level.ToString() : movement_source_id;
        eventParams.movement_source_type_id = movement_source_type_id;
        eventParams.product_action_id = product_action_id;
        eventParams.product_count = amount;
        eventParams.product_id = productId.ToString();
        eventParams.product_name = productName;
        eventParams.offer_id = offerId;
        eventParams.quest_order_id = 1;

        // keyid and its attribute are filled only when Match3Internal has an id for the current
        // level triple.
        string keyId = match3Internal.GetInternalId(match3Type, key, level);
        if (!string.IsNullOrEmpty(keyId))
        {
            eventParams.keyid = keyId;
            eventParams.attributeData[(int) BackofficeBraredexAnalytics.ProductMovementAttirbuteId.FB_keyid].Set(keyId, 0);
        }
        if (MonoSingleton<Match3AnalyiticsController>.HasInstance)
            eventParams.attributeData[(int)BackofficeBraredexAnalytics.ProductMovementAttirbuteId.FB_ab_group].Set(MonoSingleton<Match3AnalyiticsController>.Instance.abGroupName, MonoSingleton<Match3AnalyiticsController>.Instance.abGroupVariant);


        // is_reward goes out as 1 or 0 under the key "bonus"; ads_placement is the key itself with
        // value 0.
        eventParams.attributeData[(int)BackofficeBraredexAnalytics.ProductMovementAttirbuteId.is_reward].Set("bonus", isReward ? 1 : 0);
        eventParams.attributeData[(int)BackofficeBraredexAnalytics.ProductMovementAttirbuteId.ads_placement].Set(ads_placement, 0);
        SetResourceData(eventParams.resourceData);

        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.BoosterHammer].Set(((int) BackofficeBraredexAnalytics.ResourceId.BoosterHammer).ToString(), MonoSingleton<GameController>.Instance.GetBoosterCount(BoosterType.Hammer));
        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.BoosterMixForce].Set(((int) BackofficeBraredexAnalytics.ResourceId.BoosterMixForce).ToString(), 0);
        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.BoosterBomb].Set(((int) BackofficeBraredexAnalytics.ResourceId.BoosterBomb).ToString(), MonoSingleton<GameController>.Instance.GetBoosterCount(BoosterType.TwoBombs));
        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.BoosterPropeller].Set(((int) BackofficeBraredexAnalytics.ResourceId.BoosterPropeller).ToString(), MonoSingleton<GameController>.Instance.GetBoosterCount(BoosterType.Lightning));
        eventParams.resourceData[(int) BackofficeBraredexAnalytics.ProgressFinishResourceId.BoosterDiskoPropeller].Set(((int) BackofficeBraredexAnalytics.ResourceId.BoosterDiskoPropeller).ToString(), MonoSingleton<GameController>.Instance.GetBoosterCount(BoosterType.DynamiteAndLightning));

        // The payment fields always name product id "1" with the name "Coins"; the amount is
        // priceCoins, 0 by default.
        eventParams.payment_amount_1 = priceCoins;
        eventParams.payment_product_id_1 = 1.ToString();
        eventParams.payment_product_name_1 = "Coins";
        analytics.AddEvent(eventParams);
    }
    #region Facebook analytics

    /// <summary>
    /// A minimal purchase event with price, product key and the transaction id supplied by the
    /// caller; no resources or levels are attached.
    /// </summary>
    public void Purchase(TrackBuyIAPData data)
    {
        var eventParams = new Backoffice.SessionEventParams.PurchaseEventParams();
        SetBaseData(eventParams);

        eventParams.deposit_amount = data.price;
        eventParams.offer_id = data.iapProduct.Key;
        eventParams.internal_transaction_id = data.transactionId; 

        analytics.AddEvent(eventParams);
    }

    /// <summary>
    /// Records what prompted a purchase offer. The resources go into eventParams.resources, a
    /// different collection from the resourceData used by the other events.
    /// </summary>
    public void DepositTrigger(IAPProduct iapProduct, string triggerType, int triggerTypeId, string player_location)
    {
        var eventParams = new Backoffice.SessionEventParams.DepositTriggerEventParams();
        SetBaseData(eventParams);

        SetResourceData(eventParams.resources);

        eventParams.internal_transaction_id = MonoSingleton<IapController>.Instance.Internal.GetInternalId(iapProduct.Key);
        eventParams.main_level = MainLevel;
        eventParams.trigger_id = iapProduct.Key;
        eventParams.trigger_type_id = triggerTypeId.ToString();
        eventParams.trigger_type = triggerType;
        eventParams.player_location = player_location;

        // item_name lists the rewards as product name and amount joined by '|', with no separator
        // before the first or after the last: two rewards give
        // "<name1>_<amount1>|<name2>_<amount2>", and no rewards give an empty string.
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < iapProduct.RewardsList.Rewards.Count; i++)
        {
            if (i > 0)
            {
                builder.Append('|');
            }
            var reward = iapProduct.RewardsList.Rewards[i];
            var productInfo = AnalyticsConstants.GetProductByReward(reward);
            builder.AppendFormat("{0}_{1}", productInfo.Value, reward.GetAmount());
        }

        eventParams.item_id = string.Empty;
        eventParams.item_name = builder.ToString();
        analytics.AddEvent(eventParams);
    }

    /// <summary>
    /// Emits one ProductMovements event per reward, each marked OrderProductIssued and carrying the
    /// IAP product key as offer id; the product info's Key is used as product id and its Value as
    /// product name.
    /// </summary>
    public void ResultTransactionProductMovements(IAPProduct iapProduct, RewardsList rewards,
        int movementSourceTypeId, string movementSourceId)
    {
        for (int i = 0; i < rewards.Rewards.Count; i++)
        {
            var reward = rewards.Rewards[i];
            var productInfo = AnalyticsConstants.GetProductByReward(reward);
            ProductMovements(productInfo.Key, productInfo.Value, movementSourceTypeId,
                (int) BackofficeBraredexAnalytics.ProductActionId.OrderProductIssued, reward.GetAmount(), offerId: iapProduct.Key, 
                movement_source_id: movementSourceId);
        }
    }
    #endregion

    #region Add ProductController track functions
    /// <summary>
    /// An explicit interface implementation, reachable only through a Products.IProductHandler
    /// reference; source type and source id come from the product's parent pack, and isReward is
    /// true only for the SessionBonusIssued action.
    /// </summary>
    void Products.IProductHandler.TrackProductMovement(Products.Product product, int productActionId)
    {
        ProductMovements(
            productId: product.Source.ProductId,
            productName: product.Source.ProductName,
            movement_source_type_id: product.ParentProductsPack.SourceTypeId,
            product_action_id: productActionId,
            amount: product.Count,
            movement_source_id: product.ParentProductsPack.SourceId,
            isReward:productActionId == (int)BackofficeBraredexAnalytics.ProductActionId.SessionBonusIssued);
    }

    /// <summary>
    /// Same mapping as the overload above, with the ads placement passed through to
    /// ProductMovements.
    /// </summary>
    void Products.IProductHandler.TrackProductMovement(Products.Product product, int productActionId, string adsPlacement)
    {
        ProductMovements(
            productId: product.Source.ProductId,
            productName: product.Source.ProductName,
            movement_source_type_id: product.ParentProductsPack.SourceTypeId,
            product_action_id: productActionId,
            amount: product.Count,
            movement_source_id: product.ParentProductsPack.SourceId,
            ads_placement: adsPlacement,
            isReward: productActionId == (int)BackofficeBraredexAnalytics.ProductActionId.SessionBonusIssued);
    }

    /// <summary>
    /// Same mapping, with the coin price passed through as priceCoins.
    /// </summary>
    void Products.IProductHandler.TrackProductMovement(Products.Product product, int productActionId, int coins)
    {
        ProductMovements(
            productId: product.Source.ProductId,
            productName: product.Source.ProductName,
            movement_source_type_id: product.ParentProductsPack.SourceTypeId,
            product_action_id: productActionId,
            amount: product.Count,
            movement_source_id: product.ParentProductsPack.SourceId,
            priceCoins: coins,
            isReward: productActionId == (int)BackofficeBraredexAnalytics.ProductActionId.SessionBonusIssued);
    }
    #endregion
}
