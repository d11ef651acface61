/*
 * Settings popup that syncs the music, sound, push, social login and language controls with the
 * game on each open, and forwards button clicks to audio, push, account and link actions.
 * OpenWindow adds the push toggle listener after setting the toggle's value, and CloseWindow
 * removes it, so opens and closes must pair. The login callback is subscribed only when a login
 * starts, and it is dropped on close or destroy unless the user is logged in by then.
 * OnLanguageSwitch re-reads the localized labels after a language change.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UISettingsWindow : UIPopupWindow , ILocalize
{
	[SerializeField] private GameObject _sharingButton;
	[SerializeField] private TMP_Text _fbButtonText;
	[SerializeField] private GameObject _gpButton;
	[SerializeField] private Toggle _gpToggle;
	[SerializeField] private Toggle _musicToggle;
	[SerializeField] private Toggle _soundToggle;
	[SerializeField] private TMP_Text _languageCodeTextElement;
	[SerializeField] private GameObject _buttonFacebook;
	[SerializeField] private TMP_Text _pushEnableText;
	[SerializeField] private Toggle _pushEnableToggle;

	public GameObject languageMenu;
	private const string LOG_IN_TEXT_KEY = "SettingsWindow.FBLogIn";
	private const string LOG_OUT_TEXT_KEY = "SettingsWindow.FBLogOut";
	private const string PUSH_ENABLE_TEXT_KEY = "SettingsWindow.PushEnabled";
	private const string PUSH_DISABLED_TEXT_KEY = "SettingsWindow.PushDisabled";
	private const string CHANGE_NAME_TEXT_KEY = "SettingsWindow.ChangeName";
	private const string REPORT_ISSUE_MAIL_TEXT_KEY = "SettingsWindow.ReportIssueMail.Subject";
	/// <summary>
	/// True while FbLoginCallBack is subscribed to the login event.
	/// </summary>
	private bool _fbCallBackIsSetted;

	public GameObject testPopup;
	public GameObject testButton;
	
	protected override void CreateWindow()
	{
		base.CreateWindow();
	}

	public override void OpenWindow()
	{
		base.OpenWindow();

		_musicToggle.isOn = MonoSingleton<AudioManager>.Instance.IsMusicOn();
		_soundToggle.isOn = MonoSingleton<AudioManager>.Instance.IsSoundOn();
		// The value is set before the listener is added, so syncing the toggle doesn't enable or
		// disable push.
		_pushEnableToggle.isOn = GameController.PushEnabled;
		_pushEnableToggle.onValueChanged.AddListener(OnSwitchPushEnable);
		UpdatePushText();
		testPopup.SetActive(false);
		// The test button shows only when the game settings mark the build as a test.
		testButton.SetActive(MonoSingleton<GameController>.Instance.GameSettings.IsTest);

		UpdateLanguageCodeText();
		UpdateFacebookButton();
		UpdateGpButton();
		UpdateShareButton();
	}

	public override void CloseWindow()
	{
		// Unsubscribes only if the login did not complete; once logged in, the handler stays
		// attached.
		if (_fbCallBackIsSetted && !FacebookActions.IsFacebookLoggedIn())
		{
			_fbCallBackIsSetted = false;
			FacebookActions.OnFbLogin -= FbLoginCallBack;
		}

		testPopup.SetActive(false);
		base.CloseWindow();
		// Removed after the base close; the next OpenWindow adds it again.
		_pushEnableToggle.onValueChanged.RemoveListener(OnSwitchPushEnable);
	}

	void OnDestroy()
	{
		if (_fbCallBackIsSetted && !FacebookActions.IsFacebookLoggedIn())
		{
			_fbCallBackIsSetted = false;
			FacebookActions.OnFbLogin -= FbLoginCallBack;
		}
	}
	
	public void ClickFbButtonAction()
	{
		if (FacebookActions.IsFacebookLoggedIn())
		{
			// Logging out sets the label straight away, while logging in updates it only through
			// the callback.
			FacebookActions.FacebookLogout();
			_fbButtonText.text = Language.Get(LOG_IN_TEXT_KEY);
		}
		else
		{
			FacebookActions.OnFbLogin += FbLoginCallBack;
			_fbCallBackIsSetted = true;
			FacebookActions.LoginToFbWithInternetChecking(FacebookActions.FbLoginRewardedType.None);
		}
	}

	public void ClickGpButtonAction()
	{
		if (GplayServices.Connected)
		{
			GplayServices.Disconnect();
			UpdateGpButton();
		}
		else
		{
			// The callback sets the toggle to the connection result.
			GplayServices.InitAndConnect(true, x => _gpToggle.isOn = x);
		}
	}

	public void FbLoginCallBack(bool succes)
	{
		// A failed login leaves the label unchanged.
		if (succes)
		{
			_fbButtonText.text = Language.Get(LOG_OUT_TEXT_KEY);
		}
	}
	
	public void OnSwitchMusic(bool value)
	{
		MonoSingleton<AudioManager>.Instance.SwitchMusic(value);
	}

	public void OnSwitchSound(bool value)
	{
		MonoSingleton<AudioManager>.Instance.SwitchSound(value);
	}

	public void OnSwitchLanguage()
	{
		languageMenu.SetActive(true);
	}

	public void OnLanguageSwitch()
	{
		UpdateLanguageCodeText();
		UpdateFacebookButton();
		UpdateGpButton();
		UpdatePushText();
	}

	public void UpdatePushText()
	{
		// Reads the toggle rather than the stored setting, so the label follows what the user
		// sees.
		_pushEnableText.text = _pushEnableToggle.isOn
			? Language.Get(PUSH_ENABLE_TEXT_KEY)
			: Language.Get(PUSH_DISABLED_TEXT_KEY);
	}

	public void OnSwitchPushEnable(bool isOn)
	{
		if (isOn == true)
		{
			OnPushEnabled();
		}
		else
		{
			OnPushDisabled();
		}
	}

	public void OnPushEnabled()
	{
		MonoSingleton<GameController>.Instance.EnablePushNotifications();
		_pushEnableText.text = Language.Get(PUSH_ENABLE_TEXT_KEY);
	}

	public void OnPushDisabled()
	{
		MonoSingleton<GameController>.Instance.DisablePushNotifications();
		_pushEnableText.text = Language.Get(PUSH_DISABLED_TEXT_KEY);
	}

	public void OnChangeNameButtonClick()
	{
		// The name is limited to 15 characters and prefilled with the stored name.
		var userInputData = new UserInputPopupParameters
		{
			Text = Language.Get(CHANGE_NAME_TEXT_KEY),
			CharacterLimit = 15,
			InitialValue = MonoSingleton<GameController>.Instance.GetUserInput("name")
		};

		var window = MonoSingleton<UIMainController>.Instance.GetWindow<UIUserInputWindow>("UserInput");
		window.OpenPopup(OnNameChanged, userInputData);
	}

	public void OnGetFbIdButtonClick()
	{
		// Copies the player's id to the clipboard, then shows a confirmation popup.
		UniClipboard.SetText(GameServer.Instance.GetActualId);

		var window = MonoSingleton<UIMainController>.Instance.GetWindow("CopyIDPopup");
		window.OpenWindow();
	}

	public void OnReportIssueButtonClick()
	{
		// Uploads logs before composing the mail.
		LogSystem.LogManager.Instance.UploadToServer();
		string email = "support@game.example";
		string subject = Language.Get(REPORT_ISSUE_MAIL_TEXT_KEY);
		// Each level field falls back when no level loader exists; for example, outside a match
		// the key is empty and the index is the last completed level.
		var match3Type = MonoSingleton<Match3Engine.LevelLoadController>.HasInstance
			? Match3Engine.LevelLoadController.Match3Type
			: Match3Engine.Match3Type.Default;
		var levelKey = MonoSingleton<Match3Engine.LevelLoadController>.HasInstance
			? Match3Engine.LevelLoadController.LevelKey
			: string.Empty;
		var levelIndex = MonoSingleton<Match3Engine.LevelLoadController>.HasInstance
			? Match3Engine.LevelLoadController.CurrentLevel
			: MonoSingleton<GameController>.Instance.GetProgress().LastLevelCompleted;
		string body = AppUtils.GetReportIssueMail(MonoSingleton<GameController>.Instance.GetCoins(), match3Type, levelKey, levelIndex);

		AppUtils.SendEmail(email, subject, body);
	}

	public void OnRateUsButtonClick()
	{
		AppUtils.OpenLinkInNewTab("https://play.google.com/store/apps/details?id=com.example.game");

		// Tracks the rate action only when an analytics controller exists.
		if (MonoSingleton<AnalyticsController>.HasInstance)
		{
			var trackRateAppData = new TrackRateAppData("settings", "user");
			MonoSingleton<AnalyticsController>.Instance.TrackRateApp(trackRateAppData);
		}
	}

	public void OnVisitFacebookButtonClick()
	{
		AppUtils.OpenLinkInNewTab("https://www.facebook.com/examplegame/");
	}

	public void OnVisitYoutubeButtonClick()
	{
		AppUtils.OpenLinkInNewTab("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID/");
	}

	public void OnVisitInstagramButtonClick()
	{
		AppUtils.OpenLinkInNewTab("https://www.instagram.com/examplegame/");
	}

	public void OnVisitTwitterButtonClick()
	{
		AppUtils.OpenLinkInNewTab("https://twitter.com/ExampleGame/");
	}

	public void OnVisitPrivacyPolicyButtonClick()
	{
		var uiServicePopup = MonoSingleton<UIMainController>.Instance.GetWindow<UIServicePopup>("ServicePrivacyPolicyPopup");
		// The privacy page opens only if the popup is accepted.
		uiServicePopup.OpenPopup(x =>
		{
			if (x.CallbackType == PopupCallbackType.Accepted)
			{
				AppUtils.OpenLinkInNewTab("https://casual.example/en/privacy-and-cookie-policy/");
			}
		}, Language.Get("SettingsWindow.AboutUs"), Language.Get("PrivacyPolicy.TitleNewUser", "Predef"),
			Language.Get("SettingsWindow.AboutUs.Continue"), Language.Get("SettingsWindow.AboutUs.Text"));
	}

	public void OnShareButtonClick()
	{
		var gameWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
		// Sharing is delegated to the game window; nothing happens if the window is not found.
		if (gameWindow != null)
			gameWindow.OnShareButtonClick();
	}

	public void UpdateShareButton()
	{
		GameSettings settings = MonoSingleton<GameController>.Instance.GameSettings;
		// Visibility comes from the sharing settings flag.
		_sharingButton.SetActive(settings.sharingSettings.enableNativeShareSettingsWindow);

	}

	private void UpdateFacebookButton()
	{
		if (FacebookActions.IsFacebookLoggedIn())
		{
			_fbButtonText.text = Language.Get(LOG_OUT_TEXT_KEY);
		}
		else
		{
			_fbButtonText.text = Language.Get(LOG_IN_TEXT_KEY);
		}
	}

	private void UpdateGpButton()
	{
		_gpButton.SetActive(true);
		// Shows as connected if the service is connected now or the saved preference says so.
		_gpToggle.isOn = GplayServices.Connected || GplayServices.ConnectedPrefs;
	}

	private void UpdateLanguageCodeText()
	{
		// Shows the current language value's string form as the code.
		_languageCodeTextElement.text = Language.CurrentLanguage().ToString();
	}

	private void OnNameChanged(PopupCallbackParameters obj)
	{
		// Saves only an accepted, non-empty name; a cancel or a blank entry keeps the old one.
		var result = obj.CustomData as string;
		if (obj.CallbackType == PopupCallbackType.Accepted && !string.IsNullOrEmpty(result))
		{
			MonoSingleton<GameController>.Instance.SetUserInput("name", result);
		}
	}
}
