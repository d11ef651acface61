using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the tasks of the level at its start; HUDController closes it after autoHideDelay
/// seconds.
/// </summary>
public class UITaskPanelWindow : UIBaseWindow
{
    public RectTransform tasksContainer;
    public GameObject taskTemplate;
    public float autoHideDelay = 2f;

    /// <summary>
    /// One task row for each entry: the value's key is the item id, its value the count needed.
    /// </summary>
    public void SetData(Dictionary<string, KeyValuePair<int, int>> tasks)
    {
        foreach (Transform child in tasksContainer)
        {
            Destroy(child.gameObject);
        }
        if (tasks == null)
        {
            return;
        }
        foreach (KeyValuePair<string, KeyValuePair<int, int>> task in tasks)
        {
            GameObject instance = Instantiate(taskTemplate, tasksContainer, false);
            instance.SetActive(true);
            UICollectTaskInfo item = instance.GetComponent<UICollectTaskInfo>();
            item.SetIcon(task.Value.Key);
            item.SetData(task.Value.Value);
        }
    }

    public override void TryCloseWindowByEscapeButton()
    {
        HUDController.HideTaskPanel();
    }
}
