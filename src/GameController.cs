/*
 * Acts as the game's long-lived root controller: it waits for the initial bundles, loads settings
 * and saved progress, then builds and starts the sub-controllers and singletons the rest of the
 * game uses. Most state (hearts, currencies, match-3 levels and fails, boosters, infinite-lives
 * times) lives in the StorageController's Progress. The methods here read and change it, save it
 * and raise change events. Per-frame Update refills hearts and tracks infinite lives and daily
 * analytics once GameStarted is true. Scene changes between ZooScene and Match3Scene switch the
 * camera, cutscenes and characters, and a soft reset is completed on the next scene change.
 * Characters and animation objects are kept in in-memory registries keyed by name.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core;
using Assets.Scripts.Cutscene;
using Assets.Scripts.Quests;
using DevToDev;
using Match3Level;
using CyleTra;
using Shop;
using Tooltips;
using Training;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Kept across scene loads by Init, so its registries, events and sub-controllers survive switching
/// between the zoo and match-3 scenes.
/// </summary>
public class GameController : MonoSingleton<GameController>
{
	public Action OnLoseLife;

	public Action OnMainSceneLoaded;

	/// <summary>
	/// Cached asset, filled on first use by ProductPackStorage.
	/// </summary>
	private Products.ProductsPackStorage productsPackStorage;

	private GameSettings _settings;

	/// <summary>
	/// Set by the character-creation methods when the created or reused character's AI reports
	/// MainCharacter; MoveCameraToMainCharacter does nothing while it is null.
	/// </summary>
	private CharacterSystem.BaseCharacter _mainCharacter;

	/// <summary>
	/// Set by Reset when the saved progress shows a match-3 level that was started but not
	/// finished.
	/// </summary>
	public bool wasLoadedFromMatch3;

	public Action<bool> OnIsInfiniteLivesChange;

	private bool isInfiniteLives;

	/// <summary>
	/// Handlers added before GameStart are queued here; GameStart raises them once and then empties
	/// the queue.
	/// </summary>
	private static event Action m_OnGameReady;

	/// <summary>
	/// Set by SoftReset and consumed by the next scene change, which then reruns Reset and
	/// GameStart.
	/// </summary>
	protected bool _softReset;

	/// <summary>
	/// Characters keyed by characterName; a second character with the same name replaces the first
	/// entry.
	/// </summary>
	private Dictionary<string, CharacterSystem.BaseCharacter> _characters = new Dictionary<string, CharacterSystem.BaseCharacter>();

	private List<AnimationObject> _animationObjects = new List<AnimationObject>();

	private List<UserData.UserInput> _userInput = new List<UserData.UserInput>();

	/// <summary>
	/// Boosters picked for the next match-3 level; each type appears at most once, and the list is
	/// cleared whenever ZooScene is entered.
	/// </summary>
	private List<BoosterType> _selectedBoosters = new List<BoosterType>();

	protected CharacterAssetDataBase m_CharactersDataBase;

	public static bool GameStarted { get; private set; }

	public Products.ProductsPackStorage ProductPackStorage
	{
		get
		{
			// Uses Unity's object truth test, so the asset is fetched from the settings bundle
			// again if it was never loaded or has been destroyed.
			if (!productsPackStorage)
			{
				productsPackStorage = MonoSingleton<AssetBundlesLoader>.Instance.GetSettingsAsset<Products.ProductsPackStorage>("settings", null, "ProductsPackStorage", "asset");
			}
			return productsPackStorage;
		}
	}

	/// <summary>
	/// Minutes between the last saved session time and now, measured in Reset; CheckForReturnBonus
	/// and ResetAbsenceTime set it back to 0.
	/// </summary>
	public int AbsenceTimeInMinutes { get; private set; }

	/// <summary>
	/// False until the first CompleteLoading call; CompleteLoading uses it to run RepairFUE on the
	/// first load only.
	/// </summary>
	public bool InitLoad { get; private set; }

	public JournalController Journal { get; private set; }

	public NotificationsController Notifications { get; private set; }

	public LocationController Locations { get; set; }

	public FUEController FUE { get; set; }

	public SpecialOffersController SpecialOffers { get; set; }

	public EventController EventController { get; set; }

	public AnimalAreaController AnimalAreaController { get; set; }

	public Business.BuildManager BuildManager => MonoSingleton<Business.BuildManager>.Instance;

	public RepairSaveManager RepairSaveManager { get; set; }

	public UINotificationController UINotificationController { get; private set; }

	public GameSettings GameSettings { get; protected set; }

	public BoostersSettings BoostersSettings { get; protected set; }

	public LevelBoostersSettingsPack LevelBoosterSettings { get; protected set; }

	public bool IsInfiniteLives
	{
		get
		{
			return isInfiniteLives;
		}
		set
		{
			// Listeners are told only about real changes, so the per-frame UpdateInfinityLives
			// assignment raises nothing while the state holds.
			if (value != isInfiniteLives)
			{
				isInfiniteLives = value;
				EventHelper.SafeCall(OnIsInfiniteLivesChange, isInfiniteLives);
			}
		}
	}

	public static event Action OnGameReady
	{
		add
		{
			// Once the game has started, a new handler runs at once instead of waiting, so late
			// subscribers still get the signal. After SoftReset clears GameStarted, handlers queue
			// again until the next GameStart.
			if (GameStarted)
			{
				value();
			}
			else
			{
				m_OnGameReady += value;
			}
		}
		remove
		{
			m_OnGameReady -= value;
		}
	}

	public static event Action OnChapterSwitchEvent;

	public static event Action<string> OnSceneLoaded;

	public event GameEventDelegate<GameEventArgs> ProgressLoaded;

	public event GameEventDelegate<ValueChangedArgs<int>> HeartsChanged;

	public event GameEventDelegate<ValueChangedArgs<int>> CoinsChanged;

	public event GameEventDelegate<ValueChangedArgs<int>> StarsChanged;

	public event Action<SoftCurrencyType, ValueChangedArgs<int>> OnCurrencyChanged;

	public event Action OnUpdateCurrencyChanged;

	public event GameEventDelegate<ValueChangedArgs<int>> Mathc3LevelChanged;

	public event Action<bool> OnMatch3Completed;

	/// <summary>
	/// Marks the object DontDestroyOnLoad, so one instance outlives every scene change.
	/// </summary>
	protected override void Init()
	{
		base.Init();
		Object.DontDestroyOnLoad(base.gameObject);
	}

	/// <summary>
	/// Rebuilds the game from saved data; used at first start and again after a soft reset.
	/// WaitForReapply stays true from the first step until characters are spawned near the end. The
	/// order matters: progress is read before the quest system and area controller use it, storage
	/// data is applied before zero quests run, and the location is loaded before the buildings.
	/// </summary>
	private void Reset()
	{
		MonoSingleton<StorageController>.Instance.WaitForReapply = true;
		_characters.Clear();
		Debug.Log("GameController start");
		Journal = new JournalController();
		Journal.ReadData();
		Notifications = new NotificationsController();
		FUE = new FUEController();
		Locations = new LocationController();
		GetUserProgress();
		SocialServices.Init();
		MonoSingleton<Achievements>.CreateInstance();
		// A running cutscene is stopped before quests are reinitialised; this matters during a
		// soft reset, when one may still be active.
		if (MonoSingleton<Assets.Scripts.Cutscene.ActionManager>.HasInstance && MonoSingleton<Assets.Scripts.Cutscene.ActionManager>.Instance.IsRunning)
		{
			MonoSingleton<Assets.Scripts.Cutscene.ActionManager>.Instance.Stop();
		}
		MonoSingleton<QuestSystem>.Instance.Initialize();
		MonoSingleton<AdvertisementManager>.CreateInstance();
		MonoSingleton<RequestsManager>.CreateInstance();
		MonoSingleton<MailManager>.CreateInstance();
		AnimalAreaController = new AnimalAreaController();
		AnimalAreaController.LoadFromQuestSystem(MonoSingleton<QuestSystem>.Instance);
		BuildManager.OnInit();
		UINotificationController = new UINotificationController();
		if (!MonoSingleton<ShopController>.HasInstance)
		{
			MonoSingleton<ShopController>.CreateInstance();
		}
		if (!MonoSingleton<TrainingController>.HasInstance)
		{
			MonoSingleton<TrainingController>.CreateInstance();
		}
		if (!MonoSingleton<DailyBonusController>.HasInstance)
		{
			MonoSingleton<DailyBonusController>.CreateInstance();
		}
		MonoSingleton<StorageController>.Instance.data.Apply();
		MonoSingleton<QuestSystem>.Instance.RunZeroQuests();
		// The businesses stand on the build zones of the location, so it is shown first.
		Locations.LoadLocationAssets();
		BuildManager.LoadBuildings();
		if (!MonoSingleton<SharingManager>.HasInstance)
		{
			MonoSingleton<SharingManager>.CreateInstance();
		}
		// Match3Entered still being true means the app closed while inside match-3, so the level
		// is reported as aborted and the flag is cleared.
		if (IsMatch3Entered())
		{
			MonoSingleton<AnalyticsController>.Instance.TrackLevelAbort();
			Match3Entered(entered: false);
		}
		// A level that was started but never finished costs a heart and counts as a failure. For
		// example, stored fails of 2 under the key in Progress.mk become 3; an empty key updates
		// Progress.Fails.
		if (IsMatch3LevelWasStarted())
		{
			Match3LevelStarted(started: false);
			TrySubstractHeart();
			wasLoadedFromMatch3 = true;
			string key = MonoSingleton<StorageController>.Instance.Progress.mk;
			int match3Fails = GetMatch3Fails(key);
			match3Fails++;
			SetMatch3Fails(key, match3Fails);
		}
		AbsenceTimeInMinutes = DateTimeUtils.GetCurrentTime() - MonoSingleton<StorageController>.Instance.GetLastSessionTime();
		SimpleMonoSingleton<MessagesManager>.Instance.Init();
		// Already logged in: the flag is recorded at once. Otherwise login and logout handlers are
		// attached so a later login is recorded and both are tracked.
		if (FacebookActions.IsFacebookLoggedIn())
		{
			MonoSingleton<StorageController>.Instance.Progress.EverLoginToFacebook = true;
		}
		else
		{
			FacebookActions.OnFbLogin += OnFbLogin;
			FacebookActions.OnFbLogout += OnFbLogout;
		}
		UINotificationController.Init();
		UpdateCurrencyChanged();
		if (!MonoSingleton<TooltipsController>.HasInstance)
		{
			MonoSingleton<TooltipsController>.CreateInstance();
		}
		RepairSaveManager = new RepairSaveManager();
		// Save repair is skipped while a cutscene runs, since the cutscene may still be changing
		// the state being checked.
		if (!MonoSingleton<Assets.Scripts.Cutscene.ActionManager>.Instance.IsRunning)
		{
			RepairSaveManager.RepairSave();
		}
		MonoSingleton<StorageController>.Instance.SpawnSavedCharacters();
		// Storage reapplication is re-enabled only after saved characters have been spawned.
		MonoSingleton<StorageController>.Instance.WaitForReapply = false;
		if (!MonoSingleton<Match3AnalyiticsController>.HasInstance)
		{
			MonoSingleton<Match3AnalyiticsController>.CreateInstance();
		}
	}

	public event Action OnSoftReset;

	/// <summary>
	/// Starts a soft reset without reloading the controller: events are cleared, windows are
	/// closed, animation objects are dropped and GameStarted is cleared.
	/// SceneManager_activeSceneChanged finishes the work on the next scene change by calling Reset
	/// and GameStart again.
	/// </summary>
	public void SoftReset()
	{
		EventController.Clear();
		MonoSingleton<UIMainController>.Instance.AutoCloseAllWindow();
		MonoSingleton<StorageController>.Instance.WaitForReapply = true;
		ClearAnimationObjList();
		GameStarted = false;
		_softReset = true;
	}

	/// <summary>
	/// Runs scheduled first-user-experience steps when ZooScene is active and no cutscene is
	/// playing; RepairFUE runs only on the first such load, because InitLoad is set afterwards.
	/// </summary>
	public void CompleteLoading()
	{
		if (MonoSingleton<SceneLoader>.Instance.CurrentSceneName == "ZooScene" && !MonoSingleton<Assets.Scripts.Cutscene.ActionManager>.Instance.IsRunning)
		{
			if (FUE != null)
			{
				FUE.TryShowScheduledFUE();
			}
			if (!InitLoad)
			{
				RepairSaveManager.RepairFUE();
			}
		}
		InitLoad = true;
	}

	/// <summary>
	/// In ZooScene the return bonus and daily bonus are checked according to the
	/// DailyBonusController settings flags. OnSceneLoaded is raised for every scene.
	/// </summary>
	public void FullCompleteLoading()
	{
		if (MonoSingleton<SceneLoader>.Instance.CurrentSceneName == "ZooScene")
		{
			if (MonoSingleton<DailyBonusController>.Instance.Settings.oldDailyBonus)
			{
				CheckForReturnBonus();
			}
			if (MonoSingleton<DailyBonusController>.Instance.Settings.newDailyBonus && !MonoSingleton<Assets.Scripts.Cutscene.ActionManager>.Instance.IsRunning)
			{
				MonoSingleton<DailyBonusController>.Instance.RefreshBonusSystem();
			}
			Debug.Log("FullCompleteLoading");
		}
		EventHelper.SafeCall(GameController.OnSceneLoaded, MonoSingleton<SceneLoader>.Instance.CurrentSceneName);
	}

	private void Start()
	{
		// Nothing is initialised until the initial asset bundles are loaded, because OnStart reads
		// settings from them.
		MonoSingleton<SceneLoader>.Instance.InitialBundlesLoader.OnLoaded += OnStart;
	}

	/// <summary>
	/// Main start-up sequence: settings come from resources and bundles before Reset reads
	/// progress, and GameStart follows Reset so queued OnGameReady handlers see loaded data.
	/// Services that need progress (IAP, offers, events, analytics, A/B groups) are set up
	/// afterwards, and ProgressLoaded is raised last.
	/// </summary>
	private void OnStart()
	{
		if (!MonoSingleton<StorageController>.HasInstance)
		{
			MonoSingleton<StorageController>.CreateInstance(false);
		}
		GameSettings = ResourceManager.GetGameSettings();
		BoostersSettings = MonoSingleton<AssetBundlesLoader>.Instance.GetBoosterSettings();
		LevelBoosterSettings = MonoSingleton<AssetBundlesLoader>.Instance.GetLevelBoosterSettingsPack();
		// Unity sleep timeout: -1 keeps the screen on, -2 leaves it to the device setting.
		Screen.sleepTimeout = ((!GameSettings.ScreenNeverSleep) ? (-2) : (-1));
		Reset();
		GameStart();
		MonoSingleton<IapController>.CreateInstance();
		MonoSingleton<IapController>.Instance.ReadAdditionalProductsData();
		SpecialOffers = new SpecialOffersController();
		EventController = new EventController();
		Locations.LoadLocationAssets();
		// Scene changes are handled only from here on, so the soft-reset and scene-switch logic
		// cannot run before start-up has finished.
		MonoSingleton<SceneLoader>.Instance.OnSceneChanged += SceneManager_activeSceneChanged;
		LoadStartCharactersIdles();
		Notifications = new NotificationsController();
		MonoSingleton<CyleTraController>.Instance.TrackRegistrate();
		MonoSingleton<CyleTraController>.Instance.TrackDayEvents(DateTimeUtils.GetCurrentTime());
		MonoSingleton<CyleTraController>.Instance.TrackSessionEvents();
		InitABTesting();
		if (MonoSingleton<IapController>.Instance.PaymentSystem is AppStorePaymentSystem)
		{
			AppStorePaymentSystem appStorePaymentSystem = MonoSingleton<IapController>.Instance.PaymentSystem as AppStorePaymentSystem;
			appStorePaymentSystem.ProcessPromotedPurchases();
		}
		if (MonoSingleton<AnalyticsController>.HasInstance)
		{
			MonoSingleton<AnalyticsController>.Instance.TrackGameLoaded(MonoSingleton<StorageController>.Instance.Progress.Match3Level);
		}
		TrackBalanceData data = new TrackBalanceData
		{
			currency = new Dictionary<int, int>(MonoSingleton<StorageController>.Instance.Progress.Currency),
			isDepositor = MonoSingleton<StorageController>.Instance.IAPHistory.IsDepositor(),
			booster = GetBoosters(),
			totalFriendsCount = FacebookActions.GetFacebookFriendsCount()
		};
		MonoSingleton<AnalyticsController>.Instance.TrackBalance(data);
		MonoSingleton<BraredexBackofficeAnalyticsController>.Instance.Registration();
		MonoSingleton<BraredexBackofficeAnalyticsController>.Instance.Disconnect();
		MonoSingleton<BraredexBackofficeAnalyticsController>.Instance.Connect();
		MonoSingleton<BraredexBackofficeAnalyticsController>.Instance.Login();
		MonoSingleton<BraredexBackofficeAnalyticsController>.Instance.UserProfile(string.Empty, 1);
		// When the player has never chosen a push setting, push is turned on once they pass the
		// level set in the push tooltip. That writes the preference, so HasPush is true afterwards
		// and the check is not repeated.
		if (!HasPush)
		{
			TooltipPushEnable tooltip = MonoSingleton<TooltipsController>.Instance.GetTooltip<TooltipPushEnable>();
			int playerLevel = GetMatch3Level(tooltip.levelInfo.match3TypeKey, tooltip.levelInfo.match3Type);
			if (playerLevel > tooltip.levelInfo.match3Level)
			{
				EnablePushNotifications();
			}
		}
		InvokeProgressLoaded(new GameEventArgs());
	}

	public static void GameStart()
	{
		GameStarted = true;
		EventHelper.SafeCall(m_OnGameReady);
		m_OnGameReady = null;
	}

	/// <summary>
	/// Centres the camera first, then lets each character that has an AI load its start-of-game
	/// actions.
	/// </summary>
	private void LoadStartCharactersIdles()
	{
		MoveCameraToMainCharacter();
		if (_characters.Count == 0)
		{
			return;
		}
		foreach (KeyValuePair<string, CharacterSystem.BaseCharacter> character in _characters)
		{
			if (character.Value.CharacterAI)
			{
				character.Value.CharacterAI.LoadStartGameActions();
			}
		}
	}

	/// <summary>
	/// Records that the player has logged in at some point and reports both the main and the
	/// "Materials" match-3 levels to analytics.
	/// </summary>
	private void OnFbLogin(bool succes)
	{
		Debug.Log("OnFbLogin " + succes);
		if (succes)
		{
			MonoSingleton<StorageController>.Instance.Progress.EverLoginToFacebook = true;
			FacebookActions.SendUserProfile();
			if (MonoSingleton<AnalyticsController>.HasInstance)
			{
				int match3Level = GetMatch3Level(string.Empty, Match3Engine.Match3Type.Default);
				int match3Level2 = GetMatch3Level("Materials", Match3Engine.Match3Type.Additional);
				MonoSingleton<AnalyticsController>.Instance.TrackConnectToFacebook(match3Level, match3Level2);
			}
		}
	}

	private void OnFbLogout()
	{
		if (MonoSingleton<AnalyticsController>.HasInstance)
		{
			int match3Level = GetMatch3Level(string.Empty, Match3Engine.Match3Type.Default);
			int match3Level2 = GetMatch3Level("Materials", Match3Engine.Match3Type.Additional);
			MonoSingleton<AnalyticsController>.Instance.TrackDisconnectFacebook(match3Level, match3Level2);
		}
	}

	/// <summary>
	/// The preference is written before InitPush, so push setup reads the new choice.
	/// </summary>
	public void EnablePushNotifications()
	{
		PushEnabled = true;
		MonoSingleton<DevToDevIntegration>.Instance.InitPush();
	}

	public void DisablePushNotifications()
	{
		PushEnabled = false;
		MonoSingleton<DevToDevIntegration>.Instance.InitPush();
	}

	/// <summary>
	/// True once any push choice has been stored, whichever way it went.
	/// </summary>
	public static bool HasPush
	{
		get
		{
			return PlayerPrefs.HasKey(Constants.PushDisableKey);
		}
	}

	/// <summary>
	/// Push counts as enabled when no choice is stored, or when the stored value is anything but 1.
	/// For example, a fresh install returns true, and after PushEnabled = false stores 1 it returns
	/// false.
	/// </summary>
	public static bool PushEnabled
	{
		get
		{
			int pushDisabled = PlayerPrefs.GetInt(Constants.PushDisableKey);
			return !HasPush || pushDisabled != 1;
		}
		set
		{
			PlayerPrefs.SetInt(Constants.PushDisableKey, (!value) ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// arg0 is the scene being left and arg1 the scene being entered; changes away from
	/// SplashScreen are ignored. A pending soft reset is completed here before the scene-specific
	/// work, so ZooScene setup uses the rebuilt controllers.
	/// </summary>
	private void SceneManager_activeSceneChanged(string arg0, string arg1)
	{
		if (arg0 == "SplashScreen")
		{
			return;
		}
		if (_softReset)
		{
			Reset();
			GameStart();
			_softReset = false;
			EventController.Restart();
			EventHelper.SafeCall(this.OnSoftReset);
			MonoSingleton<StorageController>.Instance.WaitForReapply = false;
			// Storage reapplication resumes and progress is saved only after the rebuilt state and
			// the soft-reset listeners are in place.
			MonoSingleton<StorageController>.Instance.SaveAll();
		}
		if (arg1 == "ZooScene")
		{
			CameraController.Instance.Enable();
			MonoSingleton<Assets.Scripts.Cutscene.ActionManager>.Instance.Pause(isPause: false);
			EnableCharactersGO();
			LocationAssetManager.Instance.gameObject.SetActive(value: true);
			Input.multiTouchEnabled = true;
			Locations.LoadLocationAssets();
			if (MonoSingleton<StorageController>.Instance.isReady)
			{
				MonoSingleton<StorageController>.Instance.WaitForReapply = false;
			}
			ClearSelectedBoosters();
			EventHelper.SafeCall(OnMainSceneLoaded);
			// OnMainSceneLoaded handlers fire once; the delegate is cleared so each subscription
			// serves a single arrival in ZooScene.
			OnMainSceneLoaded = null;
			MonoSingleton<QuestSystem>.Instance.UpdateFromLoadScene();
			UIGameWindow window = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
			if (window != null)
			{
				window.UpdateMatch3Button();
			}
			MoveCameraToMainCharacter();
			if (EventController != null)
			{
				EventController.UpdateEvents();
			}
			if (SpecialOffers != null)
			{
				SpecialOffers.UpdateSpecialOfferNotificationOnDefaultLocation();
			}
		}
		Debug.LogWarning("is after winning: " + MonoSingleton<StorageController>.Instance.Progress.WinningStreak);
		// Coming back from match-3: a tooltip is shown and OnMatch3Completed gets true when the
		// winning streak is above zero, which CompleteMatch3Level sets on a win.
		if (arg0 == "Match3Scene" && arg1 == "ZooScene")
		{
			MonoSingleton<TooltipsController>.Instance.ShowTooltip();
			EventHelper.SafeCall(this.OnMatch3Completed, MonoSingleton<StorageController>.Instance.Progress.WinningStreak > 0);
		}
		// Entering match-3 hides the zoo: the camera is off, cutscenes are paused, characters with
		// an AI are deactivated and the location assets are hidden.
		if (arg1 == "Match3Scene")
		{
			CameraController.Instance.Disable();
			MonoSingleton<Assets.Scripts.Cutscene.ActionManager>.Instance.Pause(isPause: true);
			DisableCharactersGO();
			LocationAssetManager.Instance.gameObject.SetActive(value: false);
		}
	}

	public void MoveCameraToMainCharacter()
	{
		if (!(_mainCharacter != null))
		{
			return;
		}
		CameraController instance = CameraController.Instance;
		if (instance != null)
		{
			Vector3 position = _mainCharacter.transform.position;
			float defaultLerpValue = instance.defaultLerpValue;
			instance.MoveCameraByTargetPosition(position, defaultLerpValue);
		}
	}

	/// <summary>
	/// These two flags are stored in progress, so they survive a crash or kill; Reset reads them at
	/// the next launch to detect an interrupted level.
	/// </summary>
	public void Match3Entered(bool entered)
	{
		MonoSingleton<StorageController>.Instance.Progress.Match3Entered = entered;
	}

	public void Match3LevelStarted(bool started)
	{
		MonoSingleton<StorageController>.Instance.Progress.Match3LevelStarted = started;
	}

	public bool IsMatch3Entered()
	{
		return MonoSingleton<StorageController>.Instance.Progress.Match3Entered;
	}

	public bool IsMatch3LevelWasStarted()
	{
		return MonoSingleton<StorageController>.Instance.Progress.Match3LevelStarted;
	}

	/// <summary>
	/// Both match-3 flags are cleared before the forced save, so the next Reset does not treat this
	/// exit as an interrupted level and charge a heart.
	/// </summary>
	public void QuitMatch3Level()
	{
		HUDController.HideHUD();
		HUDController.HideAllAlice();
		MonoSingleton<Assets.Scripts.Cutscene.ActionManager>.Instance.Pause(isPause: false);
		Match3Engine.SessionAssistant.main.EndSession();
		Match3LevelStarted(started: false);
		Match3Entered(entered: false);
		MonoSingleton<StorageController>.Instance.SaveAll(force: true);
		MonoSingleton<SceneLoader>.Instance.LoadMainScene();
	}

	/// <summary>
	/// Per-frame heart, infinite-lives and daily analytics updates run only between GameStart and
	/// SoftReset.
	/// </summary>
	private void Update()
	{
		if (GameStarted)
		{
			UpdateGame();
		}
	}

	private void InitABTesting()
	{
		ABTestData aBTest = MonoSingleton<StorageController>.Instance.data.abData;
		List<string> aBTestGroupIds = GameServer.Instance.GetABTestGroupIds();
		// The stored group is read before any reassignment, so a still-valid group is kept with
		// its level.
		string groupId = GetABTestGroupId();
		if (aBTestGroupIds.Count > 0)
		{
			// A group is drawn at random when the server offers groups and the stored one is not
			// among them. With none, the group is cleared. A new or cleared group resets the level to 0.
			if (!aBTestGroupIds.Contains(groupId))
			{
				groupId = aBTestGroupIds[UnityEngine.Random.Range(0, aBTestGroupIds.Count)];
				aBTest.groupId = groupId;
				aBTest.level = 0;
			}
		}
		else
		{
			aBTest.groupId = string.Empty;
			aBTest.level = 0;
		}
	}

	public string GetABTestGroupId()
	{
		return MonoSingleton<StorageController>.Instance.data.abData.groupId;
	}

	public int GetABTestVariant()
	{
		return MonoSingleton<StorageController>.Instance.data.abData.variant;
	}

	public List<UserData.UserInput> GetUserInputDict()
	{
		return _userInput;
	}

	public void SetUserInputDict(List<UserData.UserInput> value)
	{
		_userInput = value;
	}

	/// <summary>
	/// Looks up the first entry whose key equals the given key and returns its name.
	/// </summary>
	public string GetUserInput(string key)
	{
		return _userInput.Find((UserData.UserInput x) => x.key.Equals(key)).name;
	}

	/// <summary>
	/// An empty key is ignored. An existing key has its name replaced in place without saving; a
	/// new key is appended and progress is saved.
	/// </summary>
	public void SetUserInput(string key, string value)
	{
		if (key == string.Empty)
		{
			return;
		}
		int index = _userInput.FindIndex((UserData.UserInput x) => x.key.Equals(key));
		if (index != -1)
		{
			UserData.UserInput userInput = _userInput[index];
			userInput.name = value;
			_userInput[index] = userInput;
		}
		else
		{
			_userInput.Add(new UserData.UserInput
			{
				key = key,
				name = value
			});
			MonoSingleton<StorageController>.Instance.SaveAll();
		}
	}

	public void ResetAbsenceTime()
	{
		AbsenceTimeInMinutes = 0;
	}

	/// <summary>
	/// Reads all saved data and then tells ProgressLoaded listeners; Reset calls this before
	/// anything that uses progress.
	/// </summary>
	public void GetUserProgress()
	{
		MonoSingleton<StorageController>.Instance.ReadAll();
		InvokeProgressLoaded(new GameEventArgs());
	}

	/// <summary>
	/// Awards a won main-line level: the level goes up first, so AddBoostersReward checks the new
	/// level. Stars and coins are each added and saved, the winning streak rises and the losing
	/// streak resets.
	/// </summary>
	public void CompleteMatch3Level(int starsReward, int coinsReward)
	{
		AddMatch3Level();
		AddBoostersReward();
		UIGameWindow.LastMoneyChange = coinsReward;
		UIGameWindow.LastKeysChange = starsReward;
		AddStars(starsReward);
		MonoSingleton<BraredexBackofficeAnalyticsController>.Instance.ProductMovements(4, "Keys", AnalyticsConstants.GetMovementSourceId(Match3Engine.LevelLoadController.Match3Type), 8, starsReward, 0, string.Empty, "Match3");
		AddCoins(coinsReward);
		MonoSingleton<BraredexBackofficeAnalyticsController>.Instance.ProductMovements(1, "Coins", AnalyticsConstants.GetMovementSourceId(Match3Engine.LevelLoadController.Match3Type), 8, coinsReward, 0, string.Empty, "Match3");
		TrackCoinsData data = new TrackCoinsData("complete_level", "match3");
		MonoSingleton<AnalyticsController>.Instance.TrackCoinsReceived(coinsReward, data);
		MonoSingleton<StorageController>.Instance.Progress.WinningStreak++;
		MonoSingleton<StorageController>.Instance.Progress.LosingStreak = 0;
		Match3Engine.LevelLoadController.Completed = true;
		FUE.TryScheduleNewFUE();
	}

	/// <summary>
	/// Awards a won level from a reward list. Currencies are added without saving each one. Side
	/// modes (Additional, Event, Training, Business) raise the per-key level and reset its fails;
	/// the default mode goes through AddMatch3Level, which saves.
	/// </summary>
	public void CompleteMatch3Level(List<LevelReward> rewards)
	{
		for (int i = 0; i < rewards.Count; i++)
		{
			AddCurrency(rewards[i].count, rewards[i].type, ignoreSave: true);
			KeyValuePair<int, string> productByCurrency = AnalyticsConstants.GetProductByCurrency(rewards[i].type);
			MonoSingleton<BraredexBackofficeAnalyticsController>.Instance.ProductMovements(productByCurrency.Key, productByCurrency.Value, AnalyticsConstants.GetMovementSourceId(Match3Engine.LevelLoadController.Match3Type), 8, rewards[i].count, 0, string.Empty, "Match3");
		}
		TrackCoinsData data = new TrackCoinsData("complete_level", "match3");
		MonoSingleton<AnalyticsController>.Instance.TrackCoinsReceived(rewards.Find((LevelReward x) => x.type == SoftCurrencyType.Coins).count, data);
		MonoSingleton<Match3AnalyiticsController>.Instance.abGroupName = string.Empty;
		MonoSingleton<Match3AnalyiticsController>.Instance.abGroupVariant = 0;
		switch (Match3Engine.LevelLoadController.Match3Type)
		{
		case Match3Engine.Match3Type.Additional:
		case Match3Engine.Match3Type.Event:
		case Match3Engine.Match3Type.Training:
		case Match3Engine.Match3Type.Business:
		{
			AdditionalMatch3Data match3Data = GetMatch3Data(Match3Engine.LevelLoadController.LevelKey, Match3Engine.LevelLoadController.Match3Type);
			match3Data.level++;
			match3Data.fails = 0;
			break;
		}
		default:
			AddMatch3Level();
			break;
		}
		AddBoostersReward();
		MonoSingleton<StorageController>.Instance.Progress.WinningStreak++;
		MonoSingleton<StorageController>.Instance.Progress.LosingStreak = 0;
		Match3Engine.LevelLoadController.Completed = true;
		Match3Engine.Match3Type match3Type = Match3Engine.LevelLoadController.Match3Type;
		string levelKey = Match3Engine.LevelLoadController.LevelKey;
		// The next level number is one past the override level when one is set, otherwise one past
		// the current level. For example, CurrentLevel 11 with no override gives 12 and the key
		// "st012", since D3 pads to three digits.
		int levelNumber = ((Match3Engine.LevelLoadController.CurrentOverrideLevel != 0) ? (Match3Engine.LevelLoadController.CurrentOverrideLevel + 1) : (Match3Engine.LevelLoadController.CurrentLevel + 1));
		string levelUniqueKey = "st" + levelNumber.ToString("D3");
		string aBTestGroupId = GetABTestGroupId();
		// The A/B group and variant are reported only when a variant exists for this level;
		// otherwise the group name is empty and the variant is 0.
		Match3Engine.LevelLoadController.ABTestVariant aBTestVariant = Match3Engine.LevelLoadController.GetABTestVariant(match3Type, levelKey, aBTestGroupId, levelUniqueKey);
		TrackLevelData data2 = new TrackLevelData
		{
			failed = false,
			type = match3Type,
			key = levelKey,
			levelId = levelNumber,
			ABGroupName = ((aBTestVariant != null) ? aBTestGroupId : string.Empty),
			ABVariant = ((aBTestVariant != null) ? aBTestVariant.id : 0)
		};
		MonoSingleton<BraredexBackofficeAnalyticsController>.Instance.ProgressStart(1, data2);
		MonoSingleton<BraredexBackofficeAnalyticsController>.Instance.SetLevel(data2.type, data2.key, data2.levelId);
		FUE.TryScheduleNewFUE();
	}

	/// <summary>
	/// Does nothing before progress exists or the game has started. Going to background forces a
	/// save and schedules local notifications; coming back checks the clock and cancels them.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus)
	{
		if (!MonoSingleton<StorageController>.HasInstance || MonoSingleton<StorageController>.Instance.Progress == null || !GameStarted)
		{
			return;
		}
		if (pauseStatus)
		{
			MonoSingleton<StorageController>.Instance.SaveAll(force: true);
			Notifications.ScheduleAllLocalNotifications();
			return;
		}
		CheckInfinityLifeTime();
		Notifications.CancelAllLocalNotifications();
	}

	public void OnApplicationQuit()
	{
		MonoSingleton<StorageController>.Instance.SaveAll(force: true);
		Notifications.ScheduleAllLocalNotifications();
	}

	/// <summary>
	/// If the device clock now reads earlier than the last session time, both infinite-lives times
	/// are zeroed, which ends any infinite-lives period.
	/// </summary>
	public void CheckInfinityLifeTime()
	{
		int currentTime = DateTimeUtils.GetCurrentTime();
		int lastSessionTime = MonoSingleton<StorageController>.Instance.GetLastSessionTime();
		ProgressData progress = MonoSingleton<StorageController>.Instance.Progress;
		if (progress != null && currentTime < lastSessionTime)
		{
			progress.InfinityLivesFinishTime = 0;
			progress.InfinityLivesStartTime = 0;
		}
	}

	public bool IsProgressLoaded()
	{
		return MonoSingleton<StorageController>.Instance.isReady;
	}

	/// <summary>
	/// The Facebook gift is paid at most once per progress: the flag is set before the coins are
	/// added, so a second call returns false.
	/// </summary>
	public bool TryAddRewardFBCoins(int amount)
	{
		if (!MonoSingleton<StorageController>.Instance.Progress.GiveFBGift)
		{
			MonoSingleton<StorageController>.Instance.Progress.GiveFBGift = true;
			AddCoins(amount);
			MonoSingleton<BraredexBackofficeAnalyticsController>.Instance.ProductMovements(1, "Coins", 8, 8, amount, 0, string.Empty, "Facebook", isReward: true);
			if (MonoSingleton<AnalyticsController>.HasInstance)
			{
				TrackCoinsData data = new TrackCoinsData("bonus", "facebook");
				MonoSingleton<AnalyticsController>.Instance.TrackCoinsReceived(amount, data);
			}
			return true;
		}
		return false;
	}

	public void AddRewardCoins(int amount)
	{
		AddCoins(amount);
	}

	/// <summary>
	/// Unlike the public AddCurrency, this path saves at once and reports the movement with the
	/// "Location" source.
	/// </summary>
	public void AddRewardCurrency(int amount, SoftCurrencyType type)
	{
		AddCurrency(amount, type, ignoreSave: false);
		KeyValuePair<int, string> productByCurrency = AnalyticsConstants.GetProductByCurrency(type);
		MonoSingleton<BraredexBackofficeAnalyticsController>.Instance.ProductMovements(productByCurrency.Key, productByCurrency.Value, 4, 8, amount, 0, string.Empty, "Location");
	}

	public bool TrySpendCoins(int amount)
	{
		// Nothing is spent unless the player holds the whole amount.
		if (!HasCurrencyAmount(amount, SoftCurrencyType.Coins))
		{
			return false;
		}
		AddCoins(-amount);
		return true;
	}

	public int GetHearts()
	{
		return MonoSingleton<StorageController>.Instance.Progress.Hearts;
	}

	public int GetStars()
	{
		return GetCurrency(SoftCurrencyType.Stars);
	}

	public bool HasCurrency(SoftCurrencyType type)
	{
		return MonoSingleton<StorageController>.Instance.Progress.HasCurrency(type);
	}

	/// <summary>
	/// Currency ids of 1000 and above count as special.
	/// </summary>
	public bool IsSpecialCurrency(int currency)
	{
		return currency >= 1000;
	}

	public int GetCurrency(SoftCurrencyType type)
	{
		return MonoSingleton<StorageController>.Instance.Progress.GetCurrency(type);
	}

	public int GetCoins()
	{
		return GetCurrency(SoftCurrencyType.Coins);
	}

	public int GetMatch3Level()
	{
		return MonoSingleton<StorageController>.Instance.Progress.Match3Level;
	}

	public int GetMatch3Fails()
	{
		return MonoSingleton<StorageController>.Instance.Progress.Fails;
	}

	/// <summary>
	/// The default mode with an empty key maps to the main-line fails counter; any other pair reads
	/// per-key data and gives -1 when none exists.
	/// </summary>
	public int GetMatch3Fails(string key, Match3Engine.Match3Type type)
	{
		if (type == Match3Engine.Match3Type.Default && string.IsNullOrEmpty(key))
		{
			return GetMatch3Fails();
		}
		AdditionalMatch3Data match3Data = GetMatch3Data(key, type);
		return match3Data?.fails ?? (-1);
	}

	/// <summary>
	/// Without a type, an empty key means the main line and any other key is looked up through the
	/// key-only GetMatch3Data.
	/// </summary>
	public int GetMatch3Fails(string key)
	{
		if (string.IsNullOrEmpty(key))
		{
			return GetMatch3Fails();
		}
		AdditionalMatch3Data match3Data = GetMatch3Data(key);
		return match3Data?.fails ?? (-1);
	}

	/// <summary>
	/// Writes to the main-line counter for an empty key; for other keys a missing entry means
	/// nothing is stored.
	/// </summary>
	public void SetMatch3Fails(string key, int value)
	{
		if (string.IsNullOrEmpty(key))
		{
			MonoSingleton<StorageController>.Instance.Progress.Fails = value;
			return;
		}
		AdditionalMatch3Data match3Data = GetMatch3Data(key);
		if (match3Data != null)
		{
			match3Data.fails = value;
		}
	}

	public void SetMatch3Fails(string key, Match3Engine.Match3Type type, int value)
	{
		if (type == Match3Engine.Match3Type.Default && string.IsNullOrEmpty(key))
		{
			MonoSingleton<StorageController>.Instance.Progress.Fails = value;
			return;
		}
		AdditionalMatch3Data match3Data = GetMatch3Data(key, type);
		if (match3Data != null)
		{
			match3Data.fails = value;
		}
	}

	/// <summary>
	/// Same routing as GetMatch3Fails: the main-line level for the default mode with an empty key,
	/// the per-key level otherwise, and -1 when no per-key data exists.
	/// </summary>
	public int GetMatch3Level(string key, Match3Engine.Match3Type type)
	{
		if (type == Match3Engine.Match3Type.Default && string.IsNullOrEmpty(key))
		{
			return GetMatch3Level();
		}
		AdditionalMatch3Data match3Data = GetMatch3Data(key, type);
		return match3Data?.level ?? (-1);
	}

	public bool IsAnyAreaUnlocked()
	{
		List<AreaData.SAreaData> list = MonoSingleton<StorageController>.Instance.data.areaData.areas.FindAll((AreaData.SAreaData x) => x.unlocked);
		if (list != null)
		{
			return list.Count > 0;
		}
		return false;
	}

	public AdditionalMatch3Data GetMatch3Data(string key)
	{
		return MonoSingleton<StorageController>.Instance.Progress.GetMatch3Data(key);
	}

	public AdditionalMatch3Data GetMatch3Data(string key, Match3Engine.Match3Type type)
	{
		return MonoSingleton<StorageController>.Instance.Progress.GetMatch3Data(key, type);
	}

	/// <summary>
	/// Values outside the open range from 0 to GetMaxMatch3Level are ignored. For example, with a
	/// maximum of 500, both 0 and 500 leave the level unchanged.
	/// </summary>
	public void SetMatch3Level(int match3Level)
	{
		if (match3Level > 0 && match3Level < GameSettings.GetMaxMatch3Level())
		{
			MonoSingleton<StorageController>.Instance.Progress.Match3Level = match3Level;
		}
	}

	public bool TrySubstractHeart()
	{
		// Infinite lives cost nothing. A heart taken below the limit starts the recovery timer.
		if (IsInfiniteLives)
		{
			return true;
		}
		if (GetHearts() <= 0)
		{
			return false;
		}
		// The recovery timer starts before HeartsChanged is raised, so its listeners show the new time.
		if (!MonoSingleton<StorageController>.Instance.Progress.WaitingForNextHeart)
		{
			MonoSingleton<StorageController>.Instance.Progress.NextHeartRecoveryTime = DateTimeUtils.GetCurrentTime() + GameSettings.heartRecoveryTime;
		}
		RemoveOneHeart();
		UpdateHearts();
		return true;
	}

	public void UpdateCurrencyChanged()
	{
		EventHelper.SafeCall(this.OnUpdateCurrencyChanged);
	}

	public bool HasCurrencyAmount(int count, SoftCurrencyType type)
	{
		return GetCurrency(type) >= count;
	}

	/// <summary>
	/// All or nothing: returns false and changes nothing if the balance is short; otherwise
	/// subtracts the amount and saves.
	/// </summary>
	public bool TrySubstractCurrency(int starsToSubstract, SoftCurrencyType type)
	{
		if (!HasCurrencyAmount(starsToSubstract, type))
		{
			return false;
		}
		AddCurrency(-starsToSubstract, type, ignoreSave: false);
		return true;
	}

	/// <summary>
	/// Public entry that rejects negative amounts with an exception and does not save.
	/// </summary>
	public void AddCurrency(int currencyToAdd, SoftCurrencyType type)
	{
		if (currencyToAdd < 0)
		{
			throw new Exception("stars to add must be greater or equal than zero");
		}
		AddCurrency(currencyToAdd, type, ignoreSave: true);
	}

	/// <summary>
	/// Subtracts the whole current balance, which leaves 0.
	/// </summary>
	public void SetZeroCurrency(SoftCurrencyType type)
	{
		TrySubstractCurrency(GetCurrency(type), type);
	}

	/// <summary>
	/// Negative targets become 0, and the difference is added or subtracted. For example, balance
	/// 120 with target 50 subtracts 70 and saves; target 200 adds 80 without saving.
	/// </summary>
	public void SetCurrency(int currencyToSet, SoftCurrencyType type)
	{
		if (currencyToSet < 0)
		{
			currencyToSet = 0;
		}
		int currency = GetCurrency(type);
		if (currencyToSet >= currency)
		{
			AddCurrency(currencyToSet - currency, type);
		}
		else if (currencyToSet < currency)
		{
			TrySubstractCurrency(currency - currencyToSet, type);
		}
		else
		{
			SetZeroCurrency(SoftCurrencyType.Stars);
		}
	}

	/// <summary>
	/// Negative amounts and unknown area keys both throw; otherwise the result comes from the area
	/// data's own TrySubstractCoins.
	/// </summary>
	public bool TrySubstractStarsFromArea(int starsToSubstract, string key)
	{
		if (starsToSubstract < 0)
		{
			throw new Exception("stars to substract must be greater or equal than zero");
		}
		AnimalAreaData data;
		if (AnimalAreaController.TryGetData(key, out data))
		{
			return data.TrySubstractCoins(starsToSubstract);
		}
		throw new Exception("AnimalAreaData not found");
	}

	public int GetWinningStreakValue()
	{
		return MonoSingleton<StorageController>.Instance.Progress.WinningStreak;
	}

	public int GetLosingStreakValue()
	{
		return MonoSingleton<StorageController>.Instance.Progress.LosingStreak;
	}

	public bool IsHeartsLimitReached()
	{
		return MonoSingleton<StorageController>.Instance.Progress.Hearts >= GameSettings.maxHearts;
	}

	/// <summary>
	/// Seconds until the next heart; the value is negative once that time has passed and before
	/// UpdateHearts catches up.
	/// </summary>
	public int GetHeartRecoveryTimeLeft()
	{
		int currentTime = DateTimeUtils.GetCurrentTime();
		return MonoSingleton<StorageController>.Instance.Progress.NextHeartRecoveryTime - currentTime;
	}

	public int GetInfinityLivesTimeLeft()
	{
		// Clamped at 0, so an expired or never-started period reports no time left.
		int secondsLeft = MonoSingleton<StorageController>.Instance.Progress.InfinityLivesFinishTime - DateTimeUtils.GetCurrentTime();
		if (secondsLeft >= 0)
		{
			return secondsLeft;
		}
		return 0;
	}

	/// <summary>
	/// Loads the location of the quest system's current chapter, stores the chapter id in quest
	/// data and then raises OnChapterSwitchEvent.
	/// </summary>
	public void OnChapterSwitch()
	{
		Locations.LoadLocationAssets(MonoSingleton<QuestSystem>.Instance.GetCurrentChapter().LocationIndex);
		MonoSingleton<StorageController>.Instance.data.questData.currentChapter = MonoSingleton<QuestSystem>.Instance.GetCurrentChapter().Id;
		EventHelper.SafeCall(GameController.OnChapterSwitchEvent);
	}

	/// <summary>
	/// The price is paid in coins through TrySpendCoins, so nothing is added when coins are short.
	/// On success boosterCount boosters (3 by default) are granted and the purchase and coin spend
	/// are reported.
	/// </summary>
	public bool TryBuy3Boosters(BoosterType boosterType, bool fromMatch3 = false, int boosterCount = 3)
	{
		int boosterPrice = BoostersSettings.GetBoosterPrice(boosterType);
		bool bought = TrySpendCoins(boosterPrice);
		if (bought)
		{
			AddBooster(boosterType, boosterCount);
			KeyValuePair<int, string> productByBooster = AnalyticsConstants.GetProductByBooster(boosterType);
			MonoSingleton<BraredexBackofficeAnalyticsController>.Instance.ProductMovements(productByBooster.Key, productByBooster.Value, AnalyticsConstants.GetMovementSourceId(Match3Engine.LevelLoadController.Match3Type), 3, boosterCount, boosterPrice, string.Empty, "Match3");
			TrackCoinsData data = new TrackCoinsData(boosterType.ToString(), "boosters");
			MonoSingleton<AnalyticsController>.Instance.TrackCoinsSpent(boosterPrice, data);
		}
		return bought;
	}

	public void AddBooster(BoosterType type, int amount)
	{
		MonoSingleton<StorageController>.Instance.Progress.AddBooster(type, amount);
	}

	/// <summary>
	/// Uses one booster if any are held, saves at once, and returns whether a booster was used.
	/// </summary>
	public bool UseBooster(BoosterType type)
	{
		bool result = false;
		if (MonoSingleton<StorageController>.Instance.Progress.GetBooster(type) > 0)
		{
			MonoSingleton<StorageController>.Instance.Progress.AddBooster(type, -1);
			MonoSingleton<StorageController>.Instance.SaveAll(force: true);
			result = true;
			KeyValuePair<int, string> productByBooster = AnalyticsConstants.GetProductByBooster(type);
			MonoSingleton<BraredexBackofficeAnalyticsController>.Instance.ProductMovements(productByBooster.Key, productByBooster.Value, AnalyticsConstants.GetMovementSourceId(Match3Engine.LevelLoadController.Match3Type), 6, 1, 0, string.Empty, "Match3");
		}
		return result;
	}

	public int GetBoosterCount(BoosterType type)
	{
		return MonoSingleton<StorageController>.Instance.Progress.GetBooster(type);
	}

	/// <summary>
	/// Snapshot of the four booster counts, used for the balance report in OnStart.
	/// </summary>
	public Dictionary<BoosterType, int> GetBoosters()
	{
		return new Dictionary<BoosterType, int>
		{
			{
				BoosterType.TwoBombs,
				GetBoosterCount(BoosterType.TwoBombs)
			},
			{
				BoosterType.Lightning,
				GetBoosterCount(BoosterType.Lightning)
			},
			{
				BoosterType.DynamiteAndLightning,
				GetBoosterCount(BoosterType.DynamiteAndLightning)
			},
			{
				BoosterType.Hammer,
				GetBoosterCount(BoosterType.Hammer)
			}
		};
	}

	public void ClearSelectedBoosters()
	{
		_selectedBoosters.Clear();
	}

	public void SelectBooster(BoosterType type)
	{
		if (!_selectedBoosters.Contains(type))
		{
			_selectedBoosters.Add(type);
		}
	}

	public void DeselectBooster(BoosterType type)
	{
		_selectedBoosters.Remove(type);
	}

	public bool IsBoosterSelected(BoosterType type)
	{
		return _selectedBoosters.Contains(type);
	}

	public bool IsAnyBoosterSelected()
	{
		return _selectedBoosters.Count > 0;
	}

	/// <summary>
	/// Compares the main-line match-3 level with the booster's unlock level from BoostersSettings.
	/// </summary>
	public bool IsBoosterLocked(BoosterType type)
	{
		return GetMatch3Level() < BoostersSettings.GetBoosterMinMatch3Level(type);
	}

	public bool IsAnyBoosterExists()
	{
		return MonoSingleton<StorageController>.Instance.Progress.HasAnyBooster();
	}

	public void ClearAnimationObjList()
	{
		_animationObjects.Clear();
	}

	/// <summary>
	/// A duplicate is logged and moved to the end of the list, so each object is held once.
	/// </summary>
	public void AddAnimationObject(AnimationObject animationObject)
	{
		if (_animationObjects.Contains(animationObject))
		{
			_animationObjects.Remove(animationObject);
			Debug.LogErrorFormat("This object already present in dictionary _animationObjects. ObjectName: {0}", animationObject.ObjectName);
		}
		_animationObjects.Add(animationObject);
	}

	private void RemoveAnimationObject(AnimationObject animationObject)
	{
		if (_animationObjects.Contains(animationObject))
		{
			_animationObjects.Remove(animationObject);
		}
	}

	/// <summary>
	/// Null for an empty name; otherwise every match, which may be an empty list.
	/// </summary>
	public List<AnimationObject> GetAnimationObjectByName(string objName)
	{
		if (string.IsNullOrEmpty(objName))
		{
			return null;
		}
		List<AnimationObject> list = new List<AnimationObject>();
		foreach (AnimationObject animationObject in _animationObjects)
		{
			if (animationObject.ObjectName == objName)
			{
				list.Add(animationObject);
			}
		}
		return list;
	}

	public AnimationObject GetFirstAnimationObjectByName(string objName)
	{
		if (string.IsNullOrEmpty(objName))
		{
			return null;
		}
		foreach (AnimationObject animationObject in _animationObjects)
		{
			if (animationObject.ObjectName == objName)
			{
				return animationObject;
			}
		}
		return null;
	}

	private void AddCharacter(CharacterSystem.BaseCharacter character)
	{
		if (!_characters.ContainsKey(character.characterName))
		{
			_characters.Add(character.characterName, character);
		}
		else
		{
			_characters[character.characterName] = character;
		}
	}

	/// <summary>
	/// Removing a character also drops it from the storage cache when storage exists.
	/// </summary>
	private void RemoveCharacter(CharacterSystem.BaseCharacter character)
	{
		if (_characters.ContainsKey(character.characterName))
		{
			_characters.Remove(character.characterName);
			if (MonoSingleton<StorageController>.HasInstance)
			{
				MonoSingleton<StorageController>.Instance.RemoveCharacterFromCache(character);
			}
		}
	}

	public void RemoveCharacterFromCache(CharacterSystem.BaseCharacter character)
	{
		RemoveCharacter(character);
	}

	/// <summary>
	/// By default an inactive character is reactivated before being returned; pass enable false
	/// just to look it up.
	/// </summary>
	public CharacterSystem.BaseCharacter GetCharacterByName(string charName, bool enable = true)
	{
		if (string.IsNullOrEmpty(charName))
		{
			return null;
		}
		if (_characters.ContainsKey(charName))
		{
			CharacterSystem.BaseCharacter baseCharacter = _characters[charName];
			if (enable && !baseCharacter.isActiveAndEnabled)
			{
				baseCharacter.gameObject.SetActive(value: true);
			}
			return baseCharacter;
		}
		return null;
	}

	public Dictionary<string, CharacterSystem.BaseCharacter> GetAllCharacters()
	{
		return _characters;
	}

	/// <summary>
	/// Loads the character database from the "characters" bundle on first use and keeps it
	/// afterwards.
	/// </summary>
	protected CharacterAssetDataBase CharactersDataBase
	{
		get
		{
			if (m_CharactersDataBase == null)
			{
				GetCharacterDataBase();
			}
			return m_CharactersDataBase;
		}
	}

	protected void GetCharacterDataBase()
	{
		m_CharactersDataBase = MonoSingleton<AssetBundlesLoader>.Instance.GetResourceAsset<CharacterAssetDataBase>("characters", "Characters", "CharacterDataBase", "asset", destroy: true);
	}

	public GameObject GetCharacterGameObject(string characterPrefabName)
	{
		return CharactersDataBase.GetAsset(characterPrefabName);
	}

	/// <summary>
	/// Creates the object but does not register it, so GetCharacterByName will not find it.
	/// </summary>
	public CharacterSystem.BaseCharacter InstantiateCharacter(string characterPrefabName, Vector3 position, Vector3 rotation)
	{
		GameObject characterGameObject = GetCharacterGameObject(characterPrefabName);
		GameObject gameObject = Object.Instantiate(characterGameObject);
		gameObject.name = characterPrefabName;
		gameObject.transform.position = position;
		gameObject.transform.rotation = Quaternion.Euler(rotation);
		return gameObject.GetComponent<CharacterSystem.BaseCharacter>();
	}

	/// <summary>
	/// A registered character with this prefab name is reused: its movement is reset and it is
	/// moved, rotated and restarted. Otherwise the prefab is instantiated and registered under the
	/// component's characterName. Either path records the character as main when its AI says so.
	/// </summary>
	public void CreateCharacterInScene(string characterPrefabName, Vector3 position, Vector3 rotation, bool idleEnabled = true)
	{
		if (_characters.ContainsKey(characterPrefabName) && _characters[characterPrefabName] != null)
		{
			CharacterSystem.BaseCharacter baseCharacter = _characters[characterPrefabName];
			if (baseCharacter.MovementController != null)
			{
				baseCharacter.MovementController.ResetMovement();
			}
			baseCharacter.SetPosition(position);
			baseCharacter.SetRotation(rotation);
			if (baseCharacter.CharacterAI != null)
			{
				if (idleEnabled)
				{
					baseCharacter.CharacterAI.StartIdle();
				}
				baseCharacter.CharacterAI.Enable(idleEnabled);
				if (baseCharacter.CharacterAI.MainCharacter)
				{
					_mainCharacter = baseCharacter;
				}
			}
		}
		else
		{
			GameObject characterGameObject = GetCharacterGameObject(characterPrefabName);
			if (characterGameObject == null)
			{
				Debug.LogErrorFormat("Not found character {0}", characterPrefabName);
				return;
			}
			GameObject gameObject = Object.Instantiate(characterGameObject);
			gameObject.name = characterPrefabName;
			gameObject.transform.position = position;
			gameObject.transform.rotation = Quaternion.Euler(rotation);
			CharacterSystem.BaseCharacter component = gameObject.GetComponent<CharacterSystem.BaseCharacter>();
			if (component)
			{
				if (component.CharacterAI)
				{
					component.CharacterAI.Enable(idleEnabled);
					if (idleEnabled)
					{
						component.CharacterAI.StartIdle();
					}
					if (component.CharacterAI.MainCharacter)
					{
						_mainCharacter = component;
					}
				}
				AddCharacter(component);
			}
		}
	}

	/// <summary>
	/// The out value is null when the prefab was not found or the new object has no BaseCharacter
	/// component.
	/// </summary>
	public void CreateCharacterInScene(string characterPrefabName, Vector3 position, Vector3 rotation, out CharacterSystem.BaseCharacter character, bool idleEnabled = true)
	{
		character = null;
		CreateCharacterInScene(characterPrefabName, position, rotation, idleEnabled);
		character = GetCharacterByName(characterPrefabName);
	}

	/// <summary>
	/// Lets one prefab appear several times: the instance name is written to the object, the
	/// component and its AI, and it becomes the registry key. A reused instance is repositioned and
	/// enabled, but StartIdle is not called on it.
	/// </summary>
	public void CreateCharacterInstanceInScene(string characterPrefabName, string instanceName, Vector3 position, Vector3 rotation, bool idleEnabled = true)
	{
		if (_characters.ContainsKey(instanceName) && _characters[instanceName] != null)
		{
			CharacterSystem.BaseCharacter baseCharacter = _characters[instanceName];
			if (baseCharacter.MovementController != null)
			{
				baseCharacter.MovementController.ResetMovement();
			}
			baseCharacter.SetPosition(position);
			baseCharacter.SetRotation(rotation);
			if (baseCharacter.CharacterAI != null)
			{
				baseCharacter.CharacterAI.Enable(idleEnabled);
				if (baseCharacter.CharacterAI.MainCharacter)
				{
					_mainCharacter = baseCharacter;
				}
			}
			return;
		}
		GameObject characterGameObject = GetCharacterGameObject(characterPrefabName);
		if (characterGameObject == null)
		{
			Debug.LogErrorFormat("Not found character {0}", characterPrefabName);
			return;
		}
		GameObject gameObject = Object.Instantiate(characterGameObject);
		gameObject.name = instanceName;
		gameObject.transform.position = position;
		gameObject.transform.rotation = Quaternion.Euler(rotation);
		CharacterSystem.BaseCharacter component = gameObject.GetComponent<CharacterSystem.BaseCharacter>();
		if (component)
		{
			component.characterName = instanceName;
			if (component.CharacterAI)
			{
				component.CharacterAI.characterName = instanceName;
				component.CharacterAI.Enable(idleEnabled);
				if (component.CharacterAI.MainCharacter)
				{
					_mainCharacter = component;
				}
			}
			AddCharacter(component);
		}
	}

	public void CreateCharacterInScene(string characterPrefabName, string instanceName, Vector3 position, Vector3 rotation, out CharacterSystem.BaseCharacter character, bool idleEnabled = true)
	{
		character = null;
		CreateCharacterInstanceInScene(characterPrefabName, instanceName, position, rotation, idleEnabled);
		character = GetCharacterByName(instanceName);
	}

	/// <summary>
	/// The lookup uses the default enable flag, so an inactive character is reactivated just before
	/// its movement is stopped and it is destroyed.
	/// </summary>
	public void RemoveCharacterFromScene(string characterName)
	{
		CharacterSystem.BaseCharacter characterByName = GetCharacterByName(characterName);
		if (characterByName)
		{
			if (characterByName.MovementController)
			{
				characterByName.MovementController.ForceStop();
			}
			RemoveCharacter(characterByName);
			Object.Destroy(characterByName.gameObject);
		}
	}

	/// <summary>
	/// Freezes characters in place without deactivating them; characters without an AI and those
	/// whose AI sets IgnoreDisable are skipped. EnableCharacters undoes the pause and the waypoint
	/// block.
	/// </summary>
	public void DisableCharacters()
	{
		Dictionary<string, CharacterSystem.BaseCharacter> allCharacters = GetAllCharacters();
		foreach (KeyValuePair<string, CharacterSystem.BaseCharacter> item in allCharacters)
		{
			CharacterSystem.BaseCharacter value = item.Value;
			if (value.CharacterAI == null)
			{
				continue;
			}
			if (value.CharacterAI.IgnoreDisable)
			{
				continue;
			}
			value.MovementController.Stop();
			value.MovementController.SetIgnoreWaypoints(ignore: true);
			value.CharacterAI.Pause(isPause: true);
			value.AnimController.ResetAnimations();
		}
	}

	public void EnableCharacters()
	{
		Dictionary<string, CharacterSystem.BaseCharacter> allCharacters = GetAllCharacters();
		foreach (KeyValuePair<string, CharacterSystem.BaseCharacter> item in allCharacters)
		{
			CharacterSystem.BaseCharacter value = item.Value;
			if (value.CharacterAI == null)
			{
				continue;
			}
			if (value.CharacterAI.IgnoreDisable)
			{
				continue;
			}
			value.CharacterAI.Pause(isPause: false);
			value.MovementController.SetIgnoreWaypoints(ignore: false);
		}
	}

	/// <summary>
	/// Characters without an AI stay active. Each AI is paused around deactivation and then
	/// unpaused, so it is not paused when EnableCharactersGO turns the objects back on.
	/// </summary>
	public void DisableCharactersGO()
	{
		Dictionary<string, CharacterSystem.BaseCharacter> allCharacters = GetAllCharacters();
		foreach (KeyValuePair<string, CharacterSystem.BaseCharacter> item in allCharacters)
		{
			if (!(item.Value.CharacterAI == null))
			{
				item.Value.CharacterAI.Pause(isPause: true);
				item.Value.gameObject.SetActive(value: false);
				item.Value.CharacterAI.Pause(isPause: false);
			}
		}
	}

	public void EnableCharactersGO()
	{
		Dictionary<string, CharacterSystem.BaseCharacter> allCharacters = GetAllCharacters();
		foreach (KeyValuePair<string, CharacterSystem.BaseCharacter> item in allCharacters)
		{
			item.Value.gameObject.SetActive(value: true);
		}
	}

	[Obsolete]
	public void LoadNavigationPointsToScene()
	{
		GameObject navigationPoints = ResourceManager.GetNavigationPoints();
		GameObject gameObject = Object.Instantiate(navigationPoints);
		gameObject.transform.position = navigationPoints.transform.position;
	}

	/// <summary>
	/// Gives the time when hearts will be full again: the next recovery time plus one recovery
	/// interval for each further missing heart. For example, max 5, 2 hearts, next heart at T+600
	/// and an interval of 1800 give T+600+1800×2 = T+4200.
	/// </summary>
	public bool IsWaitingForNextHeart(out int scheduledFillingTime)
	{
		if (!MonoSingleton<StorageController>.Instance.Progress.WaitingForNextHeart)
		{
			scheduledFillingTime = 0;
			return false;
		}
		scheduledFillingTime = MonoSingleton<StorageController>.Instance.Progress.NextHeartRecoveryTime;
		scheduledFillingTime += GameSettings.heartRecoveryTime * (GameSettings.maxHearts - MonoSingleton<StorageController>.Instance.Progress.Hearts - 1);
		return true;
	}

	private void UpdateGame()
	{
		if (MonoSingleton<StorageController>.Instance.Progress != null)
		{
			UpdateInfinityLives();
			UpdateHearts();
			UpdatePrevTime();
		}
	}

	/// <summary>
	/// Runs every frame and stamps lastSaveTime each time, so a change of calendar date is caught
	/// once. The day's coin balance and coins spent are then reported and the counters are reset.
	/// </summary>
	private void UpdatePrevTime()
	{
		DateTime date = DateTimeUtils.UnixTimeToDateTime(MonoSingleton<StorageController>.Instance.Progress.devToDev.lastSaveTime);
		DateTime date2 = DateTimeUtils.UnixTimeToDateTime(DateTimeUtils.GetCurrentTime());
		if (date2.Date > date.Date)
		{
			MonoSingleton<AnalyticsController>.Instance.GoldBalance(GetCoins(), date2);
			MonoSingleton<AnalyticsController>.Instance.GoldSpend(MonoSingleton<StorageController>.Instance.Progress.devToDev.coinsSpent, date2);
			MonoSingleton<StorageController>.Instance.Progress.ResetDevToDevStats();
		}
		MonoSingleton<StorageController>.Instance.Progress.devToDev.lastSaveTime = DateTimeUtils.GetCurrentTime();
	}

	private void UpdateTimedOffers()
	{
		if (SpecialOffers != null)
		{
			SpecialOffers.UpdateTimedOffers();
		}
	}

	private void UpdateInfinityLives()
	{
		int currentTime = DateTimeUtils.GetCurrentTime();
		IsInfiniteLives = currentTime <= MonoSingleton<StorageController>.Instance.Progress.InfinityLivesFinishTime;
	}

	/// <summary>
	/// Catches up on missed hearts by calling itself, one heart per elapsed interval. For example,
	/// max 5, 2 hearts and the next time 4000 seconds ago with an interval of 1800 add hearts at
	/// -4000, -2200 and -400, reaching 5. Waiting then stops. When not waiting and below the limit,
	/// a new timer starts one interval from now.
	/// </summary>
	private void UpdateHearts()
	{
		if (MonoSingleton<StorageController>.Instance.Progress.WaitingForNextHeart)
		{
			ClampHeartTime();
			if (MonoSingleton<StorageController>.Instance.Progress.NextHeartRecoveryTime < DateTimeUtils.GetCurrentTime())
			{
				AddHearts(1);
				if (MonoSingleton<BraredexBackofficeAnalyticsController>.HasInstance)
				{
					MonoSingleton<BraredexBackofficeAnalyticsController>.Instance.ProductMovements(2, "Lives", 12, 1, 1, 0, string.Empty, "Location");
				}
				if (!IsHeartsLimitReached())
				{
					MonoSingleton<StorageController>.Instance.Progress.NextHeartRecoveryTime += GameSettings.heartRecoveryTime;
					UpdateHearts();
				}
			}
			if (IsHeartsLimitReached())
			{
				MonoSingleton<StorageController>.Instance.Progress.WaitingForNextHeart = false;
			}
		}
		else if (!IsHeartsLimitReached())
		{
			MonoSingleton<StorageController>.Instance.Progress.WaitingForNextHeart = true;
			MonoSingleton<StorageController>.Instance.Progress.NextHeartRecoveryTime = DateTimeUtils.GetCurrentTime() + GameSettings.heartRecoveryTime;
		}
	}

	/// <summary>
	/// Keeps the next recovery time no later than 43200 past the current time, so a far-future
	/// stored value cannot hold back hearts.
	/// </summary>
	protected void ClampHeartTime()
	{
		if (MonoSingleton<StorageController>.Instance.Progress.NextHeartRecoveryTime > DateTimeUtils.GetCurrentTime() + 43200)
		{
			MonoSingleton<StorageController>.Instance.Progress.NextHeartRecoveryTime = DateTimeUtils.GetCurrentTime() + 43200;
		}
	}

	/// <summary>
	/// Does nothing at 0 hearts. HeartsChanged is raised before OnLoseLife.
	/// </summary>
	public void RemoveOneHeart()
	{
		if (MonoSingleton<StorageController>.Instance.Progress.Hearts > 0)
		{
			ValueChangedArgs<int> valueChangedArgs = new ValueChangedArgs<int>
			{
				Old = MonoSingleton<StorageController>.Instance.Progress.Hearts
			};
			MonoSingleton<StorageController>.Instance.Progress.Hearts--;
			valueChangedArgs.New = MonoSingleton<StorageController>.Instance.Progress.Hearts;
			InvokeHeartsChanged(valueChangedArgs);
			if (OnLoseLife != null)
			{
				OnLoseLife();
			}
		}
	}

	public void RefillHearts()
	{
		int hearts = MonoSingleton<StorageController>.Instance.Progress.Hearts;
		if (hearts < GameSettings.maxHearts)
		{
			int addValue = GameSettings.maxHearts - hearts;
			AddHearts(addValue);
		}
	}

	/// <summary>
	/// Starting a period refills hearts and sets both times from now. While a period is active,
	/// seconds are added to the finish time; for example, a finish at T+600 plus 3600 becomes
	/// T+4200. Listeners are re-sent the current state, because the setter would raise nothing.
	/// </summary>
	public void UseInfinityLives(int seconds)
	{
		if (!IsInfiniteLives)
		{
			RefillHearts();
			MonoSingleton<StorageController>.Instance.Progress.InfinityLivesStartTime = DateTimeUtils.GetCurrentTime();
			MonoSingleton<StorageController>.Instance.Progress.InfinityLivesFinishTime = DateTimeUtils.GetCurrentTime() + seconds;
			IsInfiniteLives = true;
		}
		else
		{
			EventHelper.SafeCall(OnIsInfiniteLivesChange, isInfiniteLives);
			MonoSingleton<StorageController>.Instance.Progress.InfinityLivesFinishTime += seconds;
		}
	}

	/// <summary>
	/// The total is capped at 5, and zero or negative amounts change nothing. For example, 4 hearts
	/// plus 3 adds 1; at 5 hearts no event is raised.
	/// </summary>
	public void AddHearts(int addValue)
	{
		if (MonoSingleton<StorageController>.Instance.Progress.Hearts + addValue > 5)
		{
			addValue = 5 - MonoSingleton<StorageController>.Instance.Progress.Hearts;
		}
		if (addValue >= 1)
		{
			ValueChangedArgs<int> valueChangedArgs = new ValueChangedArgs<int>
			{
				Old = MonoSingleton<StorageController>.Instance.Progress.Hearts
			};
			MonoSingleton<StorageController>.Instance.Progress.Hearts += addValue;
			valueChangedArgs.New = MonoSingleton<StorageController>.Instance.Progress.Hearts;
			InvokeHeartsChanged(valueChangedArgs);
		}
	}

	/// <summary>
	/// Negative amounts are also counted as coins spent, as a positive number, for the daily spend
	/// report.
	/// </summary>
	private void AddCoins(int addValue, bool ignoreSave = false)
	{
		if (addValue < 0)
		{
			MonoSingleton<StorageController>.Instance.Progress.SpendDevToDevCoins(addValue * -1);
		}
		AddCurrency(addValue, SoftCurrencyType.Coins, ignoreSave);
	}

	private void AddStars(int addValue, bool ignoreSave = false)
	{
		AddCurrency(addValue, SoftCurrencyType.Stars, ignoreSave);
	}

	/// <summary>
	/// The old balance is read before the change and the new one after it, so listeners get both;
	/// the save happens before the event unless ignoreSave is set.
	/// </summary>
	private void AddCurrency(int addValue, SoftCurrencyType type, bool ignoreSave)
	{
		ValueChangedArgs<int> valueChangedArgs = new ValueChangedArgs<int>
		{
			Old = MonoSingleton<StorageController>.Instance.Progress.GetCurrency(type)
		};
		MonoSingleton<StorageController>.Instance.Progress.AddCurrency(addValue, type);
		if (!ignoreSave)
		{
			MonoSingleton<StorageController>.Instance.SaveAll();
		}
		valueChangedArgs.New = MonoSingleton<StorageController>.Instance.Progress.GetCurrency(type);
		InvokeCurrencyChanged(type, valueChangedArgs);
	}

	/// <summary>
	/// Moves the main line to the next level, clears its fail count, saves and then raises
	/// Mathc3LevelChanged.
	/// </summary>
	private void AddMatch3Level()
	{
		ValueChangedArgs<int> valueChangedArgs = new ValueChangedArgs<int>
		{
			Old = MonoSingleton<StorageController>.Instance.Progress.Match3Level
		};
		MonoSingleton<StorageController>.Instance.Progress.Match3Level++;
		MonoSingleton<StorageController>.Instance.Progress.Fails = 0;
		MonoSingleton<StorageController>.Instance.SaveAll();
		valueChangedArgs.New = MonoSingleton<StorageController>.Instance.Progress.Match3Level;
		InvokeMathc3LevelChanged(valueChangedArgs);
	}

	private void AddBoostersReward()
	{
		// Only a default-mode win can grant an unlocked booster: 3 of the booster unlocked at the
		// current level, plus a scheduled FUE step introducing it.
		if (BoostersSettings.IsNewBoosterUnlocked(GetMatch3Level(), out BoosterType boosterType) && Match3Engine.LevelLoadController.Match3Type == Match3Engine.Match3Type.Default)
		{
			AddBooster(boosterType, 3);
			FUE.ScheduleFUE(FUE.GetUnlockBoosterFUEKey(boosterType));
			KeyValuePair<int, string> productByBooster = AnalyticsConstants.GetProductByBooster(boosterType);
			MonoSingleton<BraredexBackofficeAnalyticsController>.Instance.ProductMovements(productByBooster.Key, productByBooster.Value, AnalyticsConstants.GetMovementSourceId(Match3Engine.LevelLoadController.Match3Type), 8, 3, 0, string.Empty, "Match3");
		}
	}

	/// <summary>
	/// The absence is measured against the rewardDays entries in their stored order. The first
	/// entry the absence exceeds opens the return-bonus popup, and the absence is then cleared so
	/// the bonus is not offered twice.
	/// </summary>
	private void CheckForReturnBonus()
	{
		TimeSpan timeSpan = new TimeSpan(0, 0, AbsenceTimeInMinutes);
		double totalDays = timeSpan.TotalDays;
		int[] rewardDays = GameSettings.rewardDays;
		foreach (int num in rewardDays)
		{
			if (totalDays > (double)num)
			{
				AddReturnBonus(num, totalDays);
				break;
			}
		}
		AbsenceTimeInMinutes = 0;
	}

	private void AddReturnBonus(int rewardDay, double absenceTotalDays)
	{
		UIMissingForNDaysPopup window = MonoSingleton<UIMainController>.Instance.GetWindow<UIMissingForNDaysPopup>("MissingForNDaysPopup");
		window.rewardDay = rewardDay;
		window.absenceTotalDays = absenceTotalDays;
		window.OpenWindowInQueue();
	}

	private void InvokeProgressLoaded(GameEventArgs args)
	{
		if (this.ProgressLoaded != null)
		{
			this.ProgressLoaded(args);
		}
	}

	private void InvokeHeartsChanged(ValueChangedArgs<int> args)
	{
		if (this.HeartsChanged != null)
		{
			this.HeartsChanged(args);
		}
	}

	private void InvokeCoinsChanged(ValueChangedArgs<int> args)
	{
		if (this.CoinsChanged != null)
		{
			this.CoinsChanged(args);
		}
	}

	private void InvokeStarsChanged(ValueChangedArgs<int> args)
	{
		if (this.StarsChanged != null)
		{
			this.StarsChanged(args);
		}
	}

	/// <summary>
	/// Public so that other code can raise a currency change through this controller's event.
	/// </summary>
	public void InvokeCurrencyChanged(SoftCurrencyType type, ValueChangedArgs<int> args)
	{
		if (this.OnCurrencyChanged != null)
		{
			this.OnCurrencyChanged(type, args);
		}
	}

	private void InvokeMathc3LevelChanged(ValueChangedArgs<int> args)
	{
		if (this.Mathc3LevelChanged != null)
		{
			this.Mathc3LevelChanged(args);
		}
	}

	public ProgressData GetProgress()
	{
		return MonoSingleton<StorageController>.Instance.Progress;
	}
}
