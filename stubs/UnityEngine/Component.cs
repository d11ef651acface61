// Stand-in for Unity's Component, Behaviour and MonoBehaviour: lifecycle messages, coroutines and Invoke.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject => m_GameObject;

		public Transform transform => m_GameObject?.transform;

		public override string name
		{
			get { return m_GameObject != null ? m_GameObject.name : base.name; }
			set { m_GameObject.name = value; }
		}

		public Component GetComponent(Type type) => m_GameObject.GetComponent(type);

		public T GetComponent<T>() => m_GameObject.GetComponent<T>();

		public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();

		public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);

		public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();

		public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);

		public void SendMessage(string methodName, object value, SendMessageOptions options) => m_GameObject.SendMessage(methodName, value, options);

		public void SendMessage(string methodName, object value) => m_GameObject.SendMessage(methodName, value);

		internal override void DestroyNow()
		{
			if (m_Destroyed)
			{
				return;
			}
			if (this is Transform)
			{
				// Unity only logs an error and leaves the Transform in place; this stub throws
				// instead.
				throw new InvalidOperationException("Can't remove Transform from a GameObject; destroy the GameObject instead.");
			}
			DestroyComponent();
		}

		internal virtual void DestroyComponent()
		{
			m_GameObject.m_Components.Remove(this);
			m_Destroyed = true;
		}
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;

		internal bool m_Awoken;

		internal bool m_EnableCalled;

		internal bool m_Started;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
				{
					return;
				}
				m_Enabled = value;
				if (m_Destroyed || !m_Awoken || !gameObject.activeInHierarchy)
				{
					return;
				}
				if (value)
				{
					Enable();
				}
				else
				{
					Disable();
				}
			}
		}

		public bool isActiveAndEnabled => m_Enabled && m_EnableCalled && !m_Destroyed;

		internal void Activate()
		{
			if (!m_Awoken)
			{
				m_Awoken = true;
				Messages.Send(this, "Awake");
			}
			if (m_Enabled && !m_Destroyed && gameObject.activeInHierarchy)
			{
				Enable();
			}
		}

		void Enable()
		{
			if (!m_EnableCalled)
			{
				m_EnableCalled = true;
				Messages.Send(this, "OnEnable");
			}
		}

		void Disable()
		{
			if (m_EnableCalled)
			{
				m_EnableCalled = false;
				Messages.Send(this, "OnDisable");
			}
		}

		internal virtual void Deactivate()
		{
			Disable();
		}

		internal override void DestroyComponent()
		{
			Deactivate();
			if (m_Awoken)
			{
				Messages.Send(this, "OnDestroy");
			}
			base.DestroyComponent();
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
			{
				throw new NullReferenceException("routine is null");
			}
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Player.StartCoroutine(this, routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			routine?.Stop();
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Player.StopCoroutines(this, routine);
		}

		public void StopAllCoroutines()
		{
			Player.StopCoroutines(this, null);
		}

		internal override void Deactivate()
		{
			base.Deactivate();
			StopAllCoroutines();
		}
	}
}
