// Stand-in for Unity's SceneManager and Scene: named scenes from Player.Scenes, Single and Additive loading, and their events.
using System;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	public struct Scene
	{
		readonly int m_Handle;

		internal Scene(int handle)
		{
			m_Handle = handle;
		}

		public string name => Player.s_LoadedScenes.TryGetValue(m_Handle, out string n) ? n : m_Handle == Player.DontDestroyScene ? "DontDestroyOnLoad" : null;

		public override bool Equals(object other) => other is Scene s && s.m_Handle == m_Handle;

		public override int GetHashCode() => m_Handle;
	}

	public static class SceneManager
	{
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static event UnityAction<Scene> sceneUnloaded;

		public static event UnityAction<Scene, Scene> activeSceneChanged;

		internal static void RaiseLoaded(Scene scene, LoadSceneMode mode) => sceneLoaded?.Invoke(scene, mode);

		internal static void RaiseUnloaded(Scene scene) => sceneUnloaded?.Invoke(scene);

		internal static void RaiseActiveChanged(Scene previous, Scene next) => activeSceneChanged?.Invoke(previous, next);

		public static Scene GetActiveScene() => new Scene(Player.ActiveSceneHandle);

		/// <summary>As in Unity, the load takes place at the start of the next frame.</summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			LoadSceneAsync(sceneName, mode);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (Player.Scenes.All(s => s.Key != sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
				return null;
			}
			var operation = new AsyncOperation(() => Player.LoadScene(sceneName, mode));
			Player.s_SceneLoads.Add(operation);
			return operation;
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			int handle = Player.s_LoadedScenes.FirstOrDefault(s => s.Value == sceneName).Key;
			if (handle == 0)
			{
				return null;
			}
			var operation = new AsyncOperation(() => Player.UnloadScene(handle));
			Player.s_SceneLoads.Add(operation);
			return operation;
		}
	}
}
