using UnityEngine;

/// <summary>
/// A component of which one instance lives at a time. Instance finds the scene's instance or
/// creates one on its own GameObject; Init runs once, when the instance is first registered.
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	private static T m_Instance;

	private bool m_Initialized;

	public static bool HasInstance
	{
		get
		{
			return m_Instance != null;
		}
	}

	public static T Instance
	{
		get
		{
			if (m_Instance == null)
			{
				T found = Object.FindObjectOfType<T>();
				if (found != null)
				{
					found.Register();
				}
				else
				{
					CreateInstance();
				}
			}
			return m_Instance;
		}
	}

	/// <summary>
	/// Creates the instance on a new GameObject unless one exists. It survives scene loads unless
	/// destroyOnLoad is set.
	/// </summary>
	public static T CreateInstance(bool destroyOnLoad = false)
	{
		if (m_Instance == null)
		{
			GameObject go = new GameObject(typeof(T).Name);
			if (!destroyOnLoad)
			{
				Object.DontDestroyOnLoad(go);
			}
			go.AddComponent<T>().Register();
		}
		return m_Instance;
	}

	private void Register()
	{
		if (m_Instance != null && m_Instance != this)
		{
			return;
		}
		m_Instance = (T)this;
		if (!m_Initialized)
		{
			m_Initialized = true;
			Init();
		}
	}

	protected virtual void Init()
	{
	}

	protected virtual void Awake()
	{
		// A second instance of the singleton removes itself.
		if (m_Instance != null && m_Instance != this)
		{
			Object.Destroy(gameObject);
			return;
		}
		Register();
	}

	protected virtual void OnDestroy()
	{
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}
}
