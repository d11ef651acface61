// Stand-in for Unity's UnityEngine.Object: identity, destroyed-object null test, Instantiate and Destroy.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;

		int m_InstanceId = ++s_NextId;

		internal bool m_Destroyed;

		string m_Name;

		public virtual string name
		{
			get { return m_Name ?? string.Empty; }
			set { m_Name = value; }
		}

		public HideFlags hideFlags { get; set; }

		internal void TakeNewId()
		{
			m_InstanceId = ++s_NextId;
			m_Destroyed = false;
		}

		public override int GetHashCode()
		{
			return m_InstanceId;
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (o == null && other != null && !(other is Object))
			{
				return false;
			}
			return this == o;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		static bool IsNull(Object o)
		{
			return (object)o == null || o.m_Destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x);
			bool yNull = IsNull(y);
			if (xNull || yNull)
			{
				return xNull && yNull;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		/// <summary>Called when Destroy takes effect.</summary>
		internal virtual void DestroyNow()
		{
			m_Destroyed = true;
		}

		public static void Destroy(Object obj, float t = 0f)
		{
			if (IsNull(obj))
			{
				return;
			}
			Player.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
		{
			// allowDestroyingAssets is ignored here, while Unity refuses to destroy an asset
			// unless it is true.
			if (!IsNull(obj))
			{
				obj.DestroyNow();
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
			{
				// Unity acts only on a root GameObject or a component on one and only warns for
				// any other object, while this stub moves the whole hierarchy the target belongs
				// to.
				go.transform.root.gameObject.m_Scene = Player.DontDestroyScene;
			}
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return FindObjectsOfType<T>().FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Player.AllGameObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					found.Add(go);
				}
				foreach (Component c in go.m_Components)
				{
					if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled))
					{
						found.Add(c);
					}
				}
			}
			return found.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original, null, false);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, parent, false);
		}

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return (T)Instantiate((Object)original, parent, worldPositionStays);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Instantiate(original, position, rotation, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			T clone = (T)Instantiate((Object)original, parent, false);
			Transform t = (clone as GameObject)?.transform ?? (clone as Component)?.transform;
			if (t != null)
			{
				t.position = position;
				t.rotation = rotation;
			}
			return clone;
		}

		public static Object Instantiate(Object original)
		{
			return Instantiate(original, null, false);
		}

		static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
		{
			if (IsNull(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject go = original as GameObject ?? (original as Component)?.gameObject;
			if (go == null)
			{
				// This is a shallow copy, so reference fields such as lists and arrays stay shared
				// with the original, whereas Unity copies serialized fields through serialization.
				Object copy = (Object)original.MemberwiseClone();
				copy.TakeNewId();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject clone = Cloning.CloneHierarchy(go, parent, worldPositionStays);
			clone.name = go.name + "(Clone)";
			if (original is Component component)
			{
				int index = go.m_Components.IndexOf(component);
				return clone.m_Components[index];
			}
			return clone;
		}
	}

	[Flags]
	public enum HideFlags
	{
		None = 0,
		HideInHierarchy = 1,
		HideInInspector = 2,
		DontSaveInEditor = 4,
		NotEditable = 8,
		DontSaveInBuild = 16,
		DontUnloadUnusedAsset = 32,
		DontSave = 52,
		HideAndDontSave = 61
	}
}
