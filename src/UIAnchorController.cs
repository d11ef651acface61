using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The anchors that are enabled now. When several share an Id, the one enabled last is used.
/// </summary>
public class UIAnchorController
{
    private readonly List<IAnchor> m_Anchors = new List<IAnchor>();

    public void AddAnchor(IAnchor anchor)
    {
        m_Anchors.Remove(anchor);
        m_Anchors.Add(anchor);
    }

    public void RemoveAnchor(IAnchor anchor)
    {
        m_Anchors.Remove(anchor);
    }

    /// <summary>
    /// The world position of the anchor with this Id, or zero when none is enabled.
    /// </summary>
    public Vector3 GetPosition(string id)
    {
        for (int i = m_Anchors.Count - 1; i >= 0; i--)
        {
            if (m_Anchors[i].Id == id)
            {
                return m_Anchors[i].Position.position;
            }
        }
        Debug.LogWarning("No anchor " + id);
        return Vector3.zero;
    }
}
