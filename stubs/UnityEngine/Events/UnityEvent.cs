// Stand-in for Unity's UnityEngine.Events: UnityAction delegates and UnityEvent with persistent (serialized) calls and runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	/// <summary>
	/// A call set up in a scene or prefab: a method by name on a target object, cloned with it. It
	/// takes the event's own arguments (a dynamic call) when the method has their parameters, else
	/// the fixed argument given with it (a static call), else nothing.
	/// </summary>
	[Serializable]
	internal class PersistentCall
	{
		public Object target;

		public string methodName;

		public string argument;

		internal void Invoke(object[] args)
		{
			const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
			System.Reflection.MethodInfo[] methods = Array.FindAll(target.GetType().GetMethods(flags), m => m.Name == methodName);
			// The call's kind is inferred here: the event's own arguments are passed only when no
			// fixed argument is stored and the event has arguments, else the stored argument, else
			// none. Unity instead records each persistent call's listener mode with it and picks
			// the call from that mode.
			System.Reflection.MethodInfo method = argument == null ? Array.Find(methods, m => m.GetParameters().Length == args.Length && args.Length > 0) : null;
			object[] parameters = args;
			if (method == null && argument != null)
			{
				method = Array.Find(methods, m => m.GetParameters().Length == 1);
				Type type = method.GetParameters()[0].ParameterType;
				parameters = new[] { type.IsEnum ? Enum.Parse(type, argument) : Convert.ChangeType(argument, type, System.Globalization.CultureInfo.InvariantCulture) };
			}
			else if (method == null)
			{
				method = Array.Find(methods, m => m.GetParameters().Length == 0);
				parameters = null;
			}
			try
			{
				method.Invoke(target, parameters);
			}
			catch (System.Reflection.TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}

	public abstract class UnityEventBase
	{
		[SerializeField]
		internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

		[NonSerialized]
		internal readonly List<Delegate> m_Listeners = new List<Delegate>();

		public void RemoveAllListeners() => m_Listeners.Clear();

		protected void Raise(params object[] args)
		{
			foreach (PersistentCall call in m_PersistentCalls.ToArray())
			{
				if (call.target)
				{
					call.Invoke(args);
				}
			}
			foreach (Delegate listener in m_Listeners.ToArray())
			{
				try
				{
					listener.DynamicInvoke(args);
				}
				catch (System.Reflection.TargetInvocationException e)
				{
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) => m_Listeners.Add(call);

		public void RemoveListener(UnityAction call) => m_Listeners.Remove(call);

		public void Invoke() => Raise();
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) => m_Listeners.Add(call);

		public void RemoveListener(UnityAction<T0> call) => m_Listeners.Remove(call);

		public void Invoke(T0 arg0) => Raise(arg0);
	}

	[Serializable]
	public abstract class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) => m_Listeners.Add(call);

		public void RemoveListener(UnityAction<T0, T1> call) => m_Listeners.Remove(call);

		public void Invoke(T0 arg0, T1 arg1) => Raise(arg0, arg1);
	}
}
