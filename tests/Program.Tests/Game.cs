using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Match3Engine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game on the stand-in engine as the host does: the scenes of host/Scenes.cs, the
/// stand-in game server, and a player's clicks.
/// </summary>
public static class Game
{
	public static readonly List<string> Errors = new List<string>();

	static Game()
	{
		Application.logMessageReceived += (condition, stackTrace, type) =>
		{
			if (type == LogType.Exception || type == LogType.Error)
			{
				Errors.Add(condition + "\n" + stackTrace);
			}
		};
		GameServerStandIn.LocalGameServer.Start(GameServerStandIn.LocalGameServer.DefaultPort);
	}

	public static string NewSaveFolder()
	{
		string folder = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		return folder;
	}

	/// <summary>Starts a run on the save folder, as a new launch of the app.</summary>
	public static void Launch(string saveFolder)
	{
		Player.Reset();
		Errors.Clear();
		Application.persistentDataPath = saveFolder;
		// A new process makes the game's storage and server client anew, and with them the save folder and account they keep
		// (the client asks for the save and the server's test mode again).
		typeof(GlobalStorageController).GetField("_instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
		typeof(GameServer).GetField("_instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
		// The hammer's cool-down runs on the process's clock, which a new launch here starts anew.
		typeof(Core.InputModule.Handlers.HammerBoosterHandlerVisitor).GetField("_instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
		// A new process reads the language and its texts from the save folder's PlayerPrefs.
		typeof(Language).GetField("s_Current", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
		((System.Collections.IDictionary)typeof(Language).GetField("s_Sheets", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null)).Clear();
		// A new process opens the journal on its quests tab, and plays the main levels.
		UIQuestJournalWindow.lastTab = UIQuestJournalWindow.Tabs.Quest;
		LevelLoadController.Match3Type = Match3Type.Default;
		LevelLoadController.LevelKey = string.Empty;
		Scenes.Register();
		Player.Launch();
	}

	/// <summary>Launches and plays through the start screen until the zoo is ready.</summary>
	public static void Start(string saveFolder)
	{
		Launch(saveFolder);
		Assert.True(Player.RunUntil(() => IsActive("StartButton"), 300), "the start screen did not show");
		Click("StartButton");
		Player.RunUntil(() => IsActive("AcceptButton") || SceneManager.GetActiveScene().name == "ZooScene", 300);
		if (IsActive("AcceptButton"))
		{
			Click("AcceptButton");
		}
		Assert.True(Player.RunUntil(() => GameController.GameStarted && SceneManager.GetActiveScene().name == "ZooScene"
			&& MonoSingleton<UIMainController>.Instance.GetWindow<UISceneLoadingScreen>("SceneLoadingScreen").IsWindowCompletelyClosed(), 600),
			"the zoo was not reached: " + string.Join("\n", Errors));
	}

	public static UIBaseWindow Window(string name)
	{
		return MonoSingleton<UIMainController>.Instance.GetWindow(name);
	}

	/// <summary>
	/// From the zoo, once its opening scene has played, opens the player's level with the match-3
	/// button and starts it with the play button; returns when the board takes input.
	/// </summary>
	public static void PlayLevel()
	{
		Assert.True(Player.RunUntil(() => !Assets.Scripts.Cutscene.ActionManager.Instance.IsRunning, 1000), "the zoo's scene did not end");
		Click("Match3Button");
		Assert.True(Window("TasksForLevel").IsWindowVisible(), "the level window did not open");
		Click("PlayButton");
		Assert.True(Player.RunUntil(() => FieldAssistant.main && MonoSingleton<FieldCamera>.Instance.IsFieldShown && !ControlAssistant.IsInputLocked, 600),
			"the level did not start: " + string.Join("\n", Errors));
	}

	/// <summary>Wins the first level's board (level 1's, which the event and training levels share) with its two swaps.</summary>
	public static void WinFirstBoard()
	{
		Drag(5, 4, 5, 3);
		Settle();
		Drag(2, 1, 2, 0);
		Assert.True(Player.RunUntil(Window("LevelComplete").IsWindowCompletelyOpen, 900), "the level was not completed: " + string.Join("\n", Errors));
	}

	public static Chip ChipAt(int x, int y)
	{
		return FieldAssistant.main.GetSlot(x, y).GetChip();
	}

	/// <summary>Drags from the centre of one slot of the board to another, as the host's drag does.</summary>
	public static void Drag(int x1, int y1, int x2, int y2)
	{
		Vector3 from = FieldCamera.WorldToScreenPoint(FieldAssistant.main.GetSlot(x1, y1).transform.position);
		Vector3 to = FieldCamera.WorldToScreenPoint(FieldAssistant.main.GetSlot(x2, y2).transform.position);
		Input.SetMouse(from, true);
		Player.Frame();
		for (int i = 1; i <= 5; i++)
		{
			Input.SetMouse(Vector3.Lerp(from, to, i / 5f), true);
			Player.Frame();
		}
		Input.SetMouse(to, false);
		Player.Frame();
	}

	/// <summary>Runs until every slot holds a chip and nothing moves, falls or is cleared on the board.</summary>
	public static void Settle()
	{
		Assert.True(Player.RunUntil(() => SessionAssistant.main.CanIFinish() && FieldAssistant.main.allSlots.All(s => s.GetChip()), 600), "the board did not settle");
	}

	public static bool IsActive(string name)
	{
		return UnityEngine.Object.FindObjectsOfType<Button>().Any(b => b.name == name);
	}

	/// <summary>Taps the active button of that name (or path end, as the host's click) and runs a frame.</summary>
	public static void Click(string name)
	{
		Assert.True(HostInput.Click(name), "no active button named " + name);
		Player.Frame();
	}
}
