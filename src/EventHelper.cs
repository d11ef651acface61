/*
 * Extension methods that call a delegate or UnityEvent only when it is not null, so events with no
 * subscribers can be raised without a check at each caller.
 */
using System;
using UnityEngine.Events;

/// <summary>
/// Null-safe invocation of callbacks and events.
/// </summary>
public static class EventHelper
{
	/// <summary>
	/// The delegate arrives as a parameter, so it cannot turn null between the check and the call.
	/// </summary>
	public static void SafeCall(this Action action)
	{
		if (action != null)
		{
			action();
		}
	}

	public static void SafeCall<T>(this Action<T> action, T arg)
	{
		if (action != null)
		{
			action(arg);
		}
	}

	public static void SafeCall<T1, T2>(this Action<T1, T2> action, T1 arg1, T2 arg2)
	{
		if (action != null)
		{
			action(arg1, arg2);
		}
	}

	public static void SafeCall(this UnityEvent unityEvent)
	{
		if (unityEvent != null)
		{
			unityEvent.Invoke();
		}
	}

	public static void SafeCall(this UnityAction action)
	{
		if (action != null)
		{
			action();
		}
	}

	public static void SafeCall<T>(this UnityAction<T> action, T arg)
	{
		if (action != null)
		{
			action(arg);
		}
	}
}
