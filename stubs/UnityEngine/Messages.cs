// Stand-in for Unity's message dispatch: calls Awake, Start, Update and the like by name at any access level.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo> s_Cache = new Dictionary<(Type, string), MethodInfo>();

		public static MethodInfo Find(Type type, string message)
		{
			if (s_Cache.TryGetValue((type, message), out MethodInfo method))
			{
				return method;
			}
			for (Type t = type; t != null && method == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == message && m.GetParameters().Length == 0)
					{
						method = m;
						break;
					}
				}
			}
			s_Cache[(type, message)] = method;
			return method;
		}

		/// <summary>Calls the message if the target has it; an exception is logged, as Unity does, and does not stop the caller.</summary>
		public static void Send(Component target, string message)
		{
			MethodInfo method = Find(target.GetType(), message);
			if (method == null)
			{
				return;
			}
			try
			{
				object result = method.Invoke(target, null);
				if (result is IEnumerator routine && target is MonoBehaviour behaviour)
				{
					behaviour.StartCoroutine(routine);
				}
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		public static void SendAsset(ScriptableObject target, string message)
		{
			MethodInfo method = Find(target.GetType(), message);
			try
			{
				method?.Invoke(target, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		/// <summary>
		/// SendMessage's call on one behaviour: the first method of that name taking no argument
		/// or one the argument fits. Returns whether the behaviour had such a method.
		/// </summary>
		public static bool SendMessage(MonoBehaviour target, string message, object argument)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (method.Name != message)
					{
						continue;
					}
					ParameterInfo[] parameters = method.GetParameters();
					bool fits = parameters.Length == 0 || (parameters.Length == 1 && (argument == null ? !parameters[0].ParameterType.IsValueType : parameters[0].ParameterType.IsInstanceOfType(argument)));
					if (!fits)
					{
						continue;
					}
					try
					{
						object result = method.Invoke(target, parameters.Length == 0 ? null : new[] { argument });
						if (result is IEnumerator routine && target.gameObject.activeInHierarchy)
						{
							target.StartCoroutine(routine);
						}
					}
					catch (TargetInvocationException e)
					{
						Debug.LogException(e.InnerException);
					}
					return true;
				}
			}
			return false;
		}
	}
}
