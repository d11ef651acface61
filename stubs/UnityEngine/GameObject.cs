// Stand-in for Unity's GameObject: components, active state and activation messages.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();

		internal bool m_ActiveSelf = true;

		internal int m_Scene;

		/// <summary>A prefab asset: outside every scene, never active, only cloned.</summary>
		internal bool m_Asset;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, true, true)
		{
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type type in components)
			{
				AddComponent(type);
			}
		}

		internal GameObject(string name, bool active, bool activateNow)
		{
			this.name = name;
			m_ActiveSelf = active;
			m_Scene = Player.ActiveSceneHandle;
			// Every object gets a RectTransform here, so GetComponent<RectTransform>() finds one
			// even on an object that in Unity would carry a plain Transform.
			m_Components.Add(new RectTransform { m_GameObject = this });
			Player.Register(this);
		}

		public Transform transform => (Transform)m_Components[0];

		public GameObject gameObject => this;

		public int layer { get; set; }

		/// <summary>
		/// Any string is accepted as a tag here, and CompareTag just compares strings; Unity throws
		/// when a tag that is not defined is set, and logs an error when one is compared.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public Scene scene => new Scene(transform.root.gameObject.m_Scene);

		public bool activeSelf => m_ActiveSelf;

		public bool activeInHierarchy
		{
			get
			{
				if (m_Destroyed || !m_ActiveSelf || m_Asset)
				{
					return false;
				}
				Transform parent = transform.parent;
				return (object)parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_Destroyed || value == m_ActiveSelf)
			{
				return;
			}
			bool wasActive = activeInHierarchy;
			m_ActiveSelf = value;
			if (wasActive != activeInHierarchy)
			{
				Propagate(value);
			}
		}

		internal void RunActivation()
		{
			if (activeInHierarchy)
			{
				Propagate(true);
			}
		}

		internal void Propagate(bool active)
		{
			foreach (Component component in m_Components.ToArray())
			{
				if (m_Destroyed || activeInHierarchy != active)
				{
					return;
				}
				if (component is Behaviour behaviour && !behaviour.m_Destroyed)
				{
					if (active)
					{
						behaviour.Activate();
					}
					else
					{
						behaviour.Deactivate();
					}
				}
			}
			foreach (Transform child in transform.m_Children.ToArray())
			{
				if (child.gameObject.m_ActiveSelf)
				{
					child.gameObject.Propagate(active);
				}
			}
		}

		internal Component AddComponentSilently(Type componentType)
		{
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				return transform;
			}
			Component component = (Component)Activator.CreateInstance(componentType, true);
			component.m_GameObject = this;
			m_Components.Add(component);
			return component;
		}

		public Component AddComponent(Type componentType)
		{
			Component component = AddComponentSilently(componentType);
			if (component is Behaviour behaviour && activeInHierarchy)
			{
				behaviour.Activate();
			}
			return component;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			return m_Components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.m_Destroyed);
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public bool TryGetComponent<T>(out T component)
		{
			component = GetComponent<T>();
			return component != null;
		}

		public T[] GetComponents<T>()
		{
			return m_Components.Where(c => c is T && !c.m_Destroyed).Cast<T>().ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeInHierarchy)
			{
				return;
			}
			found.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.m_Children)
			{
				Collect(child.gameObject, includeInactive, found);
			}
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; (object)t != null; t = t.parent)
			{
				T component = t.gameObject.GetComponent<T>();
				if (component != null)
				{
					return component;
				}
			}
			return default(T);
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		/// <summary>
		/// Calls the method on every MonoBehaviour of this object that has it (taking no argument
		/// or one that value fits); one returning IEnumerator is started as a coroutine.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component component in m_Components.ToArray())
			{
				if (component is MonoBehaviour behaviour && !component.m_Destroyed && Messages.SendMessage(behaviour, methodName, value))
				{
					received = true;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public static GameObject Find(string name)
		{
			// The name is matched whole against each active object, so a name containing slashes
			// is not followed as a path of parent and child names, as it is in Unity.
			return Player.AllGameObjects().FirstOrDefault(go => go.activeInHierarchy && go.name == name);
		}

		internal override void DestroyNow()
		{
			if (m_Destroyed)
			{
				return;
			}
			if (activeInHierarchy)
			{
				m_ActiveSelf = false;
				Propagate(false);
			}
			transform.SetParentRaw(null);
			DestroyTree();
		}

		void DestroyTree()
		{
			foreach (Transform child in transform.m_Children.ToArray())
			{
				child.gameObject.DestroyTree();
			}
			foreach (Component component in m_Components.ToArray())
			{
				component.DestroyComponent();
			}
			m_Destroyed = true;
			Player.Unregister(this);
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}
}
