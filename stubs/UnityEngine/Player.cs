// Stand-in for the Unity player: the object registry, scene loading and the fixed-step player loop that a host runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// Unity's part of a run: what the host registers (scenes and their root objects) and the loop it
	/// drives one frame at a time. Each frame: pending scene loads, Start, Update, coroutines,
	/// LateUpdate, end-of-frame coroutines, then the Destroy calls that are due.
	/// </summary>
	public static class Player
	{
		internal const int DontDestroyScene = -1;

		static readonly List<GameObject> s_Objects = new List<GameObject>();

		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();

		static readonly List<(Object target, float time)> s_Destroys = new List<(Object, float)>();

		internal static readonly List<AsyncOperation> s_SceneLoads = new List<AsyncOperation>();

		internal static readonly Dictionary<int, string> s_LoadedScenes = new Dictionary<int, string>();

		static int s_NextScene;

		/// <summary>The scenes in build order, each with what builds its root objects when it loads.</summary>
		public static readonly List<KeyValuePair<string, Action>> Scenes = new List<KeyValuePair<string, Action>>();

		internal static int ActiveSceneHandle { get; set; }

		public static bool QuitRequested { get; internal set; }

		internal static void Register(GameObject go) => s_Objects.Add(go);

		internal static void Unregister(GameObject go) => s_Objects.Remove(go);

		internal static IEnumerable<GameObject> AllGameObjects() => s_Objects.ToArray();

		internal static IEnumerable<GameObject> RootObjects(int scene) => s_Objects.Where(go => (object)go.transform.parent == null && go.m_Scene == scene).ToArray();

		/// <summary>Destroys every object and forgets every loaded scene: a new run in the same process.</summary>
		public static void Reset()
		{
			foreach (GameObject go in RootObjects(DontDestroyScene).Concat(s_Objects.Where(go => (object)go.transform.parent == null)).ToArray())
			{
				go.DestroyNow();
			}
			s_Objects.Clear();
			s_Coroutines.Clear();
			s_Destroys.Clear();
			s_SceneLoads.Clear();
			s_LoadedScenes.Clear();
			ActiveSceneHandle = 0;
			QuitRequested = false;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reload();
		}

		/// <summary>
		/// Creates a root object of the scene being loaded from a description (see Resources), as
		/// the scene's data would: null serialized references get placeholder children. setup may
		/// set serialized values before the object wakes.
		/// </summary>
		public static GameObject CreateSceneObject(string name, Newtonsoft.Json.Linq.JObject description, Action<GameObject> setup = null)
		{
			bool active = (bool?)description["active"] ?? true;
			description["active"] = false;
			GameObject go = Resources.Build(name, description);
			setup?.Invoke(go);
			go.SetActive(active);
			return go;
		}

		/// <summary>Creates the first scene of the build and activates it, as the player does at launch.</summary>
		public static void Launch()
		{
			RunInitializeMethods(RuntimeInitializeLoadType.BeforeSceneLoad);
			LoadScene(Scenes[0].Key, LoadSceneMode.Single);
			RunInitializeMethods(RuntimeInitializeLoadType.AfterSceneLoad);
		}

		static void RunInitializeMethods(RuntimeInitializeLoadType when)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (assembly.IsDynamic || !assembly.GetReferencedAssemblies().Any(a => a.Name == typeof(Player).Assembly.GetName().Name))
				{
					continue;
				}
				foreach (Type type in assembly.GetTypes())
				{
					foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (method.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()?.loadType == when)
						{
							method.Invoke(null, null);
						}
					}
				}
			}
		}

		internal static Scene LoadScene(string name, LoadSceneMode mode)
		{
			int index = Scenes.FindIndex(s => s.Key == name);
			if (index < 0)
			{
				throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
			}
			Scene previous = SceneManager.GetActiveScene();
			if (mode == LoadSceneMode.Single)
			{
				foreach (int handle in s_LoadedScenes.Keys.ToArray())
				{
					UnloadScene(handle);
				}
			}
			int scene = ++s_NextScene;
			s_LoadedScenes[scene] = name;
			int active = ActiveSceneHandle;
			ActiveSceneHandle = scene;
			Scenes[index].Value?.Invoke();
			if (mode == LoadSceneMode.Additive && s_LoadedScenes.ContainsKey(active))
			{
				ActiveSceneHandle = active;
			}
			Scene loaded = new Scene(scene);
			SceneManager.RaiseLoaded(loaded, mode);
			if (mode == LoadSceneMode.Single)
			{
				SceneManager.RaiseActiveChanged(previous, loaded);
			}
			return loaded;
		}

		internal static void UnloadScene(int handle)
		{
			foreach (GameObject go in RootObjects(handle))
			{
				go.DestroyNow();
			}
			Scene scene = new Scene(handle);
			s_LoadedScenes.Remove(handle);
			SceneManager.RaiseUnloaded(scene);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var coroutine = new Coroutine(owner, routine);
			s_Coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine c in s_Coroutines)
			{
				if (c.m_Owner == (object)owner && (routine == null || c.m_Routine == routine))
				{
					c.Stop();
				}
			}
		}

		internal static void ScheduleDestroy(Object target, float delay) => s_Destroys.Add((target, Time.time + delay));

		static IEnumerable<Behaviour> Behaviours() => s_Objects.ToArray().Where(go => go.activeInHierarchy).SelectMany(go => go.m_Components.OfType<Behaviour>().ToArray());

		static void SendToAll(string message)
		{
			foreach (Behaviour b in Behaviours())
			{
				if (b.isActiveAndEnabled && b.m_Started)
				{
					Messages.Send(b, message);
				}
			}
		}

		/// <summary>Calls Start on every enabled behaviour that has not started yet.</summary>
		static void StartPending()
		{
			Behaviour[] pending;
			while ((pending = Behaviours().Where(b => b.isActiveAndEnabled && !b.m_Started).ToArray()).Length > 0)
			{
				foreach (Behaviour b in pending)
				{
					if (!b.m_Started && b.isActiveAndEnabled)
					{
						b.m_Started = true;
						Messages.Send(b, "Start");
					}
				}
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			s_Coroutines.RemoveAll(c => c.m_Done || !c.m_Owner || !c.m_Owner.gameObject.activeInHierarchy);
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Done || c.m_LastStepFrame == Time.frameCount && !endOfFrame)
				{
					continue;
				}
				if (endOfFrame ? c.m_Waiting is WaitForEndOfFrame : c.Ready)
				{
					c.Step();
				}
			}
		}

		static void RunDestroys()
		{
			foreach (var due in s_Destroys.Where(d => d.time <= Time.time).ToArray())
			{
				s_Destroys.Remove(due);
				if (due.target)
				{
					due.target.DestroyNow();
				}
			}
		}

		/// <summary>Runs one frame of the player loop.</summary>
		public static void Frame()
		{
			Time.Advance();
			foreach (AsyncOperation load in s_SceneLoads.ToArray())
			{
				if (load.allowSceneActivation)
				{
					s_SceneLoads.Remove(load);
					load.Complete();
				}
			}
			StartPending();
			SendToAll("Update");
			RunCoroutines(false);
			SendToAll("LateUpdate");
			RunCoroutines(true);
			RunDestroys();
		}

		/// <summary>Runs frames until the game quits or the count is reached; returns the frames run.</summary>
		public static int Run(int frames)
		{
			int run = 0;
			while (run < frames && !QuitRequested)
			{
				Frame();
				run++;
			}
			return run;
		}

		/// <summary>Runs frames until the condition holds; false if it did not within the count.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames && !QuitRequested; i++)
			{
				if (condition())
				{
					return true;
				}
				Frame();
			}
			return condition();
		}

		internal static void Quit()
		{
			if (QuitRequested)
			{
				return;
			}
			foreach (Behaviour b in Behaviours())
			{
				Messages.Send(b, "OnApplicationQuit");
			}
			Application.RaiseQuitting();
			PlayerPrefs.Save();
			QuitRequested = true;
		}
	}
}
