using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs delayed calls and coroutines for code that has no MonoBehaviour of its own. Everything runs
/// as a coroutine of one hidden object that survives scene loads, so a call outlives the object
/// that scheduled it.
/// </summary>
public class InvokeHelper : MonoBehaviour
{
    private static InvokeHelper s_Instance;

    private static InvokeHelper Runner
    {
        get
        {
            if (s_Instance == null)
            {
                GameObject go = new GameObject("InvokeHelper");
                go.hideFlags = HideFlags.HideAndDontSave;
                DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<InvokeHelper>();
            }
            return s_Instance;
        }
    }

    public static Coroutine Invoke(IEnumerator routine)
    {
        return Runner.StartCoroutine(routine);
    }

    /// <summary>
    /// Calls action after delay seconds of game time.
    /// </summary>
    public static Coroutine Invoke(Action action, float delay)
    {
        return Runner.StartCoroutine(CallAfter(action, new WaitForSeconds(delay)));
    }

    /// <summary>
    /// Calls action once the instruction is done, for example at the end of the frame.
    /// </summary>
    public static Coroutine Invoke(Action action, YieldInstruction instruction)
    {
        return Runner.StartCoroutine(CallAfter(action, instruction));
    }

    /// <summary>
    /// Runs routine to its end, then calls action. A custom yield instruction such as WaitUntil is
    /// such a routine.
    /// </summary>
    public static Coroutine Invoke(Action action, IEnumerator routine)
    {
        return Runner.StartCoroutine(CallAfter(action, routine));
    }

    public static Coroutine Invoke<T>(Action<T> action, T arg, float delay)
    {
        return Invoke(() => action(arg), delay);
    }

    public static Coroutine Invoke<T1, T2>(Action<T1, T2> action, T1 arg1, T2 arg2, float delay)
    {
        return Invoke(() => action(arg1, arg2), delay);
    }

    private static IEnumerator CallAfter(Action action, object wait)
    {
        yield return wait;
        action();
    }

    private void OnDestroy()
    {
        if (s_Instance == this)
        {
            s_Instance = null;
        }
    }
}
