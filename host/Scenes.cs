// The scenes of the build and the root objects each one carries, as the scene files would hold them.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>Registers the scenes in build order; the first one is loaded at launch.</summary>
	public static void Register()
	{
		Player.Scenes.Clear();
		Player.Scenes.Add(new KeyValuePair<string, System.Action>("SplashScreen", SplashScreen));
		Player.Scenes.Add(new KeyValuePair<string, System.Action>("ZooScene", null));
		Player.Scenes.Add(new KeyValuePair<string, System.Action>("Match3Scene", Match3Scene));
	}

	static JObject Components(params string[] types)
	{
		return new JObject { ["components"] = new JArray(types) };
	}

	static void SplashScreen()
	{
		// The server client and the audio ride on the game controller, which survives scene loads.
		Player.CreateSceneObject("GameController", new JObject
		{
			["components"] = new JArray("GameController"),
			["children"] = new JArray(
				new JObject { ["name"] = "GameServerAPI", ["components"] = new JArray("GameServerAPI", "GameServerUpdater") },
				new JObject { ["name"] = "AudioManager", ["components"] = new JArray("AudioManager") })
		}, go => go.GetComponentInChildren<GameServerUpdater>(true).enabled = false);
		Player.CreateSceneObject("SceneLoader", Components("SceneLoader"));
		Player.CreateSceneObject("UI", Components("UnityEngine.Canvas", "UnityEngine.UI.GraphicRaycaster", "UnityEngine.EventSystems.EventSystem", "UIMainController"));
		Player.CreateSceneObject("Splash", new JObject
		{
			["components"] = new JArray("UISplashScreen"),
			["children"] = new JArray(new JObject { ["name"] = "Logo", ["components"] = new JArray("UnityEngine.UI.Image") })
		}, go =>
		{
			// One logo fades in and out; then the start screen opens over the splash.
			UISplashScreen splash = go.GetComponent<UISplashScreen>();
			splash.splashes.Add(new UISplashScreen.UISplash
			{
				image = go.transform.Find("Logo").GetComponent<Image>(),
				fadeInDuration = 0.5f,
				fadeOutDuration = 0.5f,
				ovverideTimes = new UISplashScreen.UISplash.OvveridePlatformTime[0]
			});
			splash.Final.AddListener(() =>
			{
				MonoSingleton<SceneLoader>.Instance.HideSplashScreen();
				MonoSingleton<UIMainController>.Instance.GetWindow("StartScreen").OpenWindow();
			});
		});
	}

	static void Match3Scene()
	{
		GameObject fieldCamera = Player.CreateSceneObject("FieldCamera", Components("Match3Engine.FieldCamera", "UnityEngine.Camera"), go =>
		{
			go.tag = "MainCamera";
			go.transform.position = new Vector3(0f, 0f, -10f);
		});
		Player.CreateSceneObject("Match3", Components("Match3Engine.FieldAssistant", "Match3Engine.ContentAssistant",
			"Match3Engine.SessionAssistant", "Match3Engine.AnimationAssistant", "Match3Engine.AudioAssistant",
			"Match3Engine.ControlAssistant", "Match3Engine.LevelLoadController", "Match3Engine.FUEController"), go =>
		{
			go.GetComponent<Match3Engine.LevelLoadController>().AutoLoad = true;
			// The board's input reads the pointer through the field camera.
			typeof(Match3Engine.ControlAssistant).GetField("controlCamera", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
				.SetValue(go.GetComponent<Match3Engine.ControlAssistant>(), fieldCamera.GetComponent<Camera>());
		});
		// The level's panel: the moves and time rows (each shown alone) and the slot that a task
		// copies; the quit button leaves the level as the match-3 window's escape does; the hammer
		// button with its count; the popup that a chain of bombs shows.
		Player.CreateSceneObject("HUD", JObject.Parse(@"{ ""components"": [""HUDController"", ""UIMatch3Window""],
			""fields"": { ""ExplosionChainPopup"": ""Match3/ExplosionChainPopup"", ""BoosterPanelTrans"": ""BoosterPanel"", ""BoosterButton"": ""BoosterPanel/HammerButton"", ""hammerButton"": ""BoosterPanel/HammerButton"" }, ""children"": [
			{ ""name"": ""QuitButton"", ""components"": [""UnityEngine.UI.Button""], ""events"": { ""onClick"": ""UIMatch3Window.TryCloseWindowByEscapeButton"" } },
			{ ""name"": ""BoosterPanel"", ""components"": [""UITweenMoveAnimation""], ""children"": [
				{ ""name"": ""HammerButton"", ""components"": [""UnityEngine.UI.Button"", ""HammerBoosterButton""], ""events"": { ""onClick"": ""HammerBoosterButton.OnButtonClickAction"" },
					""children"": [{ ""name"": ""counterIcon"", ""children"": [{ ""name"": ""Count"", ""components"": [""TMPro.TextMeshProUGUI""] }] }] }] },
			{ ""name"": ""ProgressPanel"", ""components"": [""UILevelProgressPanel""],
				""fields"": { ""MovesCountLabel"": ""Moves/MovesCountLabel"", ""TimeLeftLabel"": ""Time/TimeLeftLabel"" }, ""children"": [
				{ ""name"": ""Moves"", ""children"": [{ ""name"": ""MovesCountLabel"", ""components"": [""TMPro.TextMeshProUGUI""] }] },
				{ ""name"": ""Time"", ""children"": [{ ""name"": ""TimeLeftLabel"", ""components"": [""TMPro.TextMeshProUGUI""] }] },
				{ ""name"": ""CollectSlotTemplate"", ""components"": [""UICollectTaskInfo""] }] }] }"),
			// The hammer's button is off until the level finds the hammer unlocked.
			go => go.transform.Find("BoosterPanel/HammerButton").GetComponent<Button>().interactable = false);
	}
}
