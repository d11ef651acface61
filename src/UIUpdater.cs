using System;
using UnityEngine;

/// <summary>
/// Calls an action at once and then every interval seconds of real time while the object is
/// active, until stopped or given another action.
/// </summary>
public class UIUpdater : MonoBehaviour
{
    private Action m_Action;

    private float m_Interval;

    private float m_Elapsed;

    public void StartUpdater(Action action, float interval)
    {
        m_Action = action;
        m_Interval = interval;
        m_Elapsed = 0f;
        EventHelper.SafeCall(m_Action);
    }

    public void StopUpdater()
    {
        m_Action = null;
    }

    private void Update()
    {
        if (m_Action == null)
        {
            return;
        }
        m_Elapsed += Time.unscaledDeltaTime;
        if (m_Elapsed >= m_Interval)
        {
            m_Elapsed -= m_Interval;
            EventHelper.SafeCall(m_Action);
        }
    }
}
