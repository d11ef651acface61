// Stand-in for the Soomla Traceback SDK's singletons (Soomla.Traceback.Singletons): one kept instance per type, made on request.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Traceback.Singletons
{
	/// <summary>A component of which one instance lives, on its own GameObject, created by UnitySingleton.</summary>
	public abstract class CodeGeneratedSingleton : MonoBehaviour
	{
		/// <summary>True keeps the instance across scene loads (DontDestroyOnLoad).</summary>
		protected virtual bool DontDestroySingleton
		{
			get
			{
				return false;
			}
		}

		/// <summary>Runs once, right after the instance has become the single one.</summary>
		protected virtual void InitAfterRegisteringAsSingleInstance()
		{
		}

		internal void RegisterAsSingleInstance()
		{
			if (DontDestroySingleton)
			{
				DontDestroyOnLoad(gameObject);
			}
			InitAfterRegisteringAsSingleInstance();
		}
	}

	public static class UnitySingleton
	{
		static readonly Dictionary<Type, CodeGeneratedSingleton> s_Instances = new Dictionary<Type, CodeGeneratedSingleton>();

		/// <summary>The live instance of T; made now (a new GameObject named after T) if there is none or it was destroyed.</summary>
		public static T GetSynchronousCodeGeneratedInstance<T>() where T : CodeGeneratedSingleton
		{
			if (s_Instances.TryGetValue(typeof(T), out CodeGeneratedSingleton existing) && existing)
			{
				return (T)existing;
			}
			T instance = new GameObject(typeof(T).Name).AddComponent<T>();
			s_Instances[typeof(T)] = instance;
			instance.RegisterAsSingleInstance();
			return instance;
		}
	}
}
