/*
 * Tests how the game keeps its progress in step with a local game server. Each test starts the
 * game in a save folder, spends coins, then checks what the server stores and what the game shows.
 * The helpers post JSON to the server's v2 methods. CallAsAnotherDevice opens its own session from
 * the running game's token, so its loads and saves come from a second device of the same account.
 * Uploads land in later frames, so the tests poll with Player.RunUntil and quit the application
 * before starting a folder again.
 */
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using Assets.Scripts.Core;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>One account on two devices (a save folder and a copy of it), a game started offline, and a save of a newer build.</summary>
public class GameServerTests
{
	/// <summary>
	/// A single client serves every call, and Send is synchronous, so each helper blocks until the
	/// server has answered.
	/// </summary>
	static readonly HttpClient s_Http = new HttpClient();

	/// <summary>The stand-in's answer to a method called by another device of the running game's account, logged in with its token.</summary>
	static JToken CallAsAnotherDevice(string method, JObject body)
	{
		// A new session is opened on every call, using whatever token the game holds at that
		// moment, so the helper keeps no state between calls.
		JToken login = Post("link.login", new JObject { ["token"] = GlobalStorageController.Instance.LocalStorage.GetGameToken() }, null);
		return Post(method, body, "Session " + login["session"]);
	}

	static JToken Post(string method, JObject body, string authorization)
	{
		// For example, the method "state.load" posts to the server's Url followed by
		// "v2/state.load", with the body sent as UTF-8 JSON.
		var request = new HttpRequestMessage(HttpMethod.Post, GameServerStandIn.LocalGameServer.Url + "v2/" + method) { Content = new StringContent(body.ToString(), Encoding.UTF8, "application/json") };
		// TryAddWithoutValidation passes the "Session ..." value through without parsing it as a
		// standard authorization scheme.
		request.Headers.TryAddWithoutValidation("Authorization", authorization);
		// Only the reply's "data" member is returned; when it is absent the result is null, which
		// ServerCoins passes on as null coins.
		return JObject.Parse(s_Http.Send(request).Content.ReadAsStringAsync().Result)["data"];
	}

	/// <summary>Another device of the running game's account saves the stored progress, changed.</summary>
	static void SaveFromAnotherDevice(System.Action<JToken> change)
	{
		// The state is loaded first, because saving needs both the loaded state and its date.
		JToken stored = CallAsAnotherDevice("state.load", new JObject());
		// The callback edits the progressData token in place, so the next line sends the edited
		// state.
		change(stored["state"]["progressData"]);
		// The date arrives as a string, is parsed to a long and is sent back as "previous", naming
		// the stored save this one follows.
		CallAsAnotherDevice("state.save", new JObject { ["state"] = stored["state"], ["previous"] = long.Parse((string)stored["date"]) });
	}

	/// <summary>The coins of a saved progress; the stored save's on the server (null while it has none).</summary>
	static JToken Coins(JToken progress)
	{
		// Currencys is a list of type and value pairs, and the coins are the entry whose type is
		// Coins; no progress or no such entry gives null.
		return progress?["Currencys"].FirstOrDefault(c => (int)c["type"] == (int)SoftCurrencyType.Coins)?["value"];
	}

	static int? ServerCoins()
	{
		// SelectToken returns null when the path is missing, so a server without a save gives null
		// rather than throwing.
		return (int?)Coins(CallAsAnotherDevice("state.load", new JObject())?.SelectToken("state.progressData"));
	}

	static string CopyOf(string folder)
	{
		// Directory.GetFiles lists only the top level, so only those files are copied, not any
		// subfolders.
		string copy = Game.NewSaveFolder();
		foreach (string file in Directory.GetFiles(folder))
		{
			File.Copy(file, Path.Combine(copy, Path.GetFileName(file)));
		}
		return copy;
	}

	static void LaunchToStartButton(string folder)
	{
		// Unlike Game.Start, this stops at the start button, so each test can watch what the
		// start-time save check does.
		Game.Launch(folder);
		Assert.True(Player.RunUntil(() => Game.IsActive("StartButton"), 300));
		Game.Click("StartButton");
	}

	[Fact]
	public void AConflictAtTheStartWaitsForTheChoiceAndTakesTheServerSaveAndEachFolderIsADevice()
	{
		string first = Game.NewSaveFolder();
		Game.Start(first);
		// Quitting ends the run before the copy is made, so the second folder starts from the
		// first run's save.
		Application.Quit();
		string second = CopyOf(first);
		Game.Start(first);
		Assert.True(MonoSingleton<GameController>.Instance.TrySpendCoins(120));
		// A new save's 300 coins minus the 120 spent leaves 180.
		Assert.True(Player.RunUntil(() => ServerCoins() == 180, 100), "not uploaded");
		Application.Quit();

		// The second folder still holds 300 coins while the server holds 180, so the resolver
		// opens.
		LaunchToStartButton(second);
		Assert.True(Player.RunUntil(() => Game.Window("SavesResolverWindow").IsWindowCompletelyOpen(), 300), "the resolver did not open");
		// Escape is pressed to show that the resolver stays waiting for a choice; its buttons are
		// clicked afterwards.
		Input.PressKey(KeyCode.Escape);
		Player.Run(30);
		Game.Click("SelectServerSavesButton");
		Game.Click("selectButton");
		Assert.True(Player.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "ZooScene" && MonoSingleton<StorageController>.Instance.isReady, 600), "the zoo was not reached");
		Assert.Equal(180, MonoSingleton<GameController>.Instance.GetCoins());

		// Each folder is a device of its own, so the first one's next start meets the second's save and asks too.
		Assert.True(MonoSingleton<GameController>.Instance.TrySpendCoins(100));
		// 180 minus 100 leaves 80.
		Assert.True(Player.RunUntil(() => ServerCoins() == 80, 100), "the second folder's save was not uploaded");
		Application.Quit();
		LaunchToStartButton(first);
		// The first folder still holds 180 locally while the server holds 80 from the second, so
		// this start also has to ask.
		Assert.True(Player.RunUntil(() => Game.IsActive("SelectCurrentGameButton"), 300), "the first folder kept its save without asking");
	}

	[Fact]
	public void ASaveRefusedForAnotherDevicesSaveAsksAndKeepsTheCurrentGame()
	{
		Game.Start(Game.NewSaveFolder());
		Assert.True(MonoSingleton<GameController>.Instance.TrySpendCoins(100));
		// 300 minus 100 leaves 200.
		Assert.True(Player.RunUntil(() => ServerCoins() == 200, 100));
		// Replace swaps the coin value inside the loaded progress, so the other device stores 50
		// coins.
		SaveFromAnotherDevice(progress => Coins(progress).Replace(50));
		// The game's next upload follows its own last save rather than the other device's, so the
		// resolver opens.
		Assert.True(MonoSingleton<GameController>.Instance.TrySpendCoins(100));
		Assert.True(Player.RunUntil(() => Game.IsActive("SelectCurrentGameButton"), 100), "the resolver did not open");
		Game.Click("SelectCurrentGameButton");
		Game.Click("selectButton");
		// Keeping the current game uploads its 100 coins over the other device's 50.
		Assert.True(Player.RunUntil(() => ServerCoins() == 100, 100));
		Assert.Equal(100, MonoSingleton<GameController>.Instance.GetCoins());
	}

	[Fact]
	public void AGameStartedWithTheServerDownUploadsAtItsFirstSaveOnceTheServerIsBack()
	{
		// The server is stopped so the game starts offline.
		GameServerStandIn.LocalGameServer.Stop();
		try
		{
			Game.Start(Game.NewSaveFolder());
			Assert.False(GameServer.Instance.IsOnline());
		}
		finally
		{
			// The finally block restarts the server on its default port even if the offline start
			// fails, so later tests still find it.
			GameServerStandIn.LocalGameServer.Start(GameServerStandIn.LocalGameServer.DefaultPort);
		}
		Assert.True(MonoSingleton<GameController>.Instance.TrySpendCoins(120));
		// Once the server is back, the next save both reconnects and stores the 180 coins.
		Assert.True(Player.RunUntil(() => GameServer.Instance.IsOnline() && ServerCoins() == 180, 100), "not uploaded");
	}

	[Fact]
	public void AServerSaveOfANewerBuildOpensTheUpdatePopupWhoseExitQuits()
	{
		string folder = Game.NewSaveFolder();
		Game.Start(folder);
		Assert.True(MonoSingleton<GameController>.Instance.TrySpendCoins(100));
		Assert.True(Player.RunUntil(() => ServerCoins() == 200, 100));
		// The minimum is set one build above this one, for example 41 when the build number is 40.
		SaveFromAnotherDevice(progress => progress["MinSupportedVersion"] = ResourceManager.GetGeneralSettings().GetBuildNumber() + 1);
		Application.Quit();
		// Deleting data.json removes the folder's local copy of that file, so the next start meets
		// the server's save without it.
		File.Delete(Path.Combine(folder, "data.json"));

		LaunchToStartButton(folder);
		Assert.True(Player.RunUntil(() => Game.IsActive("exitButton"), 300), "the update popup did not open");
		Game.Click("exitButton");
		// QuitRequested shows that the popup's exit asked the application to quit.
		Assert.True(Player.QuitRequested);
	}
}
