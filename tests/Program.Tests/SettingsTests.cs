/*
 * Drives the settings window with named clicks and typed text, then quits and starts again on the
 * same save folder to check what was kept. Covers the language menu, the test popup of the local
 * server's test mode and the change-name window.
 */
using Assets.Scripts.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The settings window's language menu and the test tools, played from the host's input lines.</summary>
public class SettingsTests
{
	static UISettingsWindow Settings => MonoSingleton<UIMainController>.Instance.GetWindow<UISettingsWindow>("Settings");

	[Fact]
	public void TheLanguageMenuSwitchesTheTextsAndTheChoiceIsKept()
	{
		string save = Game.NewSaveFolder();
		Game.Start(save);
		Game.Click("SettingsButton");
		Assert.Equal("Log in", Settings.transform.Find("SettingsFacebookButton/Text").GetComponent<TMPro.TMP_Text>().text);
		Game.Click("LanguageButton");
		// The button clicked here selects RU, as the asserts below show, and choosing a language
		// closes the menu.
		Game.Click("languageBtnTmplate(Clone)/button#1");
		Assert.False(Settings.languageMenu.activeSelf);
		Assert.Equal("RU", Settings.transform.Find("_languageCodeTextElement").GetComponent<TMPro.TMP_Text>().text);
		Assert.Equal("Войти", Settings.transform.Find("SettingsFacebookButton/Text").GetComponent<TMPro.TMP_Text>().text);
		// After the restart, the language is read back from the saved choice, and a key not shown
		// before the quit is checked in it too.
		Application.Quit();

		Game.Start(save);
		Assert.Equal(LanguageCode.RU, Language.CurrentLanguage());
		Assert.Equal("Выйти", Language.Get("SettingsWindow.FBLogOut"));
	}

	[Fact]
	public void InTheServersTestModeTheTestPopupLoadsATestSave()
	{
		// The flag belongs to the shared local server, so the finally block resets it even if an
		// assert fails.
		GameServerStandIn.LocalGameServer.TestMode = true;
		try
		{
			Game.Start(Game.NewSaveFolder());
			Game.Click("SettingsButton");
			Game.Click("testButton");
			// Two steps let the test popup open before its saves text is clicked.
			Player.Run(2);
			Game.Click("savesText");
			Game.Click("savesDropDown/root/template(Clone)/button");
			Assert.Equal("Level6", Settings.testPopup.GetComponent<TestPopup>().savesText.text);
			Game.Click("loadSaveButton");
			// The wait ends only when the zoo scene is active, the game has started and progress
			// is at level 6. On timeout, the collected errors become the message.
			Assert.True(Player.RunUntil(() => SceneManager.GetActiveScene().name == "ZooScene" && GameController.GameStarted
				&& MonoSingleton<StorageController>.Instance.Progress.Match3Level == 6, 900), string.Join("\n", Game.Errors));
			Assert.Equal(5000, MonoSingleton<GameController>.Instance.GetCoins());
		}
		finally
		{
			GameServerStandIn.LocalGameServer.TestMode = false;
		}
	}

	[Fact]
	public void ANameTypedIntoTheChangeNameWindowIsKept()
	{
		string save = Game.NewSaveFolder();
		Game.Start(save);
		Game.Click("SettingsButton");
		Game.Click("ChangeNameButton");
		// Type returns whether the field took the text. The double space typed here comes back as
		// a single space after the restart.
		Assert.True(HostInput.Type("inputField", "Zoo  Keeper"));
		Game.Click("SubmitButton");
		Application.Quit();

		Game.Start(save);
		Game.Click("SettingsButton");
		Game.Click("ChangeNameButton");
		Assert.Equal("Zoo Keeper", Game.Window("UserInput").GetComponent<UIUserInputWindow>().inputField.text);
	}
}
