using UnityEngine;

/// <summary>
/// A component of which one instance lives at a time, created on first use on its own GameObject
/// that survives scene loads.
/// </summary>
public abstract class SimpleMonoSingleton<T> : MonoBehaviour where T : SimpleMonoSingleton<T>
{
	private static T m_Instance;

	public static T Instance
	{
		get
		{
			if (m_Instance == null)
			{
				GameObject go = new GameObject(typeof(T).Name);
				Object.DontDestroyOnLoad(go);
				m_Instance = go.AddComponent<T>();
			}
			return m_Instance;
		}
	}
}
