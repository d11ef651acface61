using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tutorial shown in the zoo tutorial window. It goes through stages: each stage is an object
/// under the tutorial, and only the current one is active.
/// </summary>
public class UIFUEObject : MonoBehaviour
{
    [Serializable]
    public class Stage
    {
        public GameObject stageElements;
    }

    public List<Stage> stages = new List<Stage>();

    protected int currentStage;

    protected UIGameFUEWindow _fueWindow;

    /// <summary>
    /// Called once the tutorial is loaded into the window; it starts on stage 0.
    /// </summary>
    public virtual void OnOpen(UIGameFUEWindow fueWindow)
    {
        _fueWindow = fueWindow;
        SwitchStage(0);
    }

    protected void SwitchStage(int stage)
    {
        currentStage = stage;
        for (int i = 0; i < stages.Count; i++)
        {
            if (stages[i].stageElements != null)
                stages[i].stageElements.SetActive(i == stage);
        }
    }
}
