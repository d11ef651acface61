using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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

	public static bool IsActive(string name)
	{
		return UnityEngine.Object.FindObjectsOfType<Button>().Any(b => b.name == name);
	}

	/// <summary>Taps the active button of that name and runs a frame.</summary>
	public static void Click(string name)
	{
		Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name);
		Assert.True(button != null, "no active button named " + name);
		button.OnPointerClick(new PointerEventData(null));
		Player.Frame();
	}
}
