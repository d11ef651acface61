using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs coroutines through a starter, at most maxActive at a time; the others wait their turn in
/// the order they were given.
/// </summary>
public class CoroutineQueue
{
    private readonly int m_MaxActive;
    private readonly Func<IEnumerator, Coroutine> m_CoroutineStarter;
    private readonly Queue<IEnumerator> m_Waiting = new Queue<IEnumerator>();
    private int m_Active;

    public CoroutineQueue(int maxActive, Func<IEnumerator, Coroutine> coroutineStarter)
    {
        m_MaxActive = maxActive;
        m_CoroutineStarter = coroutineStarter;
    }

    public void Run(IEnumerator coroutine)
    {
        if (m_Active < m_MaxActive)
        {
            m_Active++;
            m_CoroutineStarter(Wrap(coroutine));
        }
        else
        {
            m_Waiting.Enqueue(coroutine);
        }
    }

    private IEnumerator Wrap(IEnumerator coroutine)
    {
        yield return coroutine;
        m_Active--;
        if (m_Waiting.Count > 0)
        {
            Run(m_Waiting.Dequeue());
        }
    }
}
