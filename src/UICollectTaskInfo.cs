/*
 * Shows a task icon, label and counter for a collect-type task. Its SetData overloads either show
 * a bare count or compare a count against a need. RefreshData re-applies the stored values through
 * whichever form was last used, and GetPos returns a world point for the centre of the first image
 * found.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UICollectTaskInfo : MonoBehaviour
{
    public int Id;
    public int Need;
    public int Count;

    public Image Icon;
    public Image CompleteIcon;
    public TMP_Text TaskText;
    public TMP_Text Counter;
    /// <summary>
    /// Set by the task-text count-only overload so that RefreshData reuses the single-argument
    /// form.
    /// </summary>
    private bool _onlyCount;

    public void SetData(int count)
    {
        Count = count;
        Counter.text = count.ToString();
    }

    public virtual void SetData(int count, int need)
    {
        Count = count;
        Need = need;
        
        // Below the target the counter shows what remains; for example, count 3 and need 10 shows
        // 7. Once the target is reached, the counter is hidden and the complete icon is shown.
        if (Count < Need)
        {
            Counter.text = (need - count).ToString();
        }
        else
        {
            Counter.text = count + "/" + need;
            if (CompleteIcon)
                CompleteIcon.gameObject.SetActive(true);
            Counter.gameObject.SetActive(false);
        }
    }

    public void SetData(string task, int count)
    {
        Count = count;

        if (TaskText)
            TaskText.text = task;

        if (Counter)
            Counter.text = count.ToString();

        _onlyCount = true;
    }

    public void SetData(string task, int count, int need)
    {
        Count = count;
        Need = need;

        if (TaskText)
            TaskText.text = task;

        if (Counter)
            Counter.text = count + "/" + need;
    }

    public void RefreshData()
    {
        if (_onlyCount)
            SetData(Count);
        else
            SetData(Count, Need);
    }

    public void SetIcon(int id)
    {
        Icon.sprite = MonoSingleton<AssetBundlesLoader>.Instance.GetTaskSettings().GetIconByID(id);
    }

    public Vector3 GetPos()
    {
        // GetComponentInChildren checks this object itself before its children; when no Image
        // exists, the element's own RectTransform is used.
        Image im = GetComponentInChildren<Image>();
        RectTransform rt = im != null ? im.GetComponent<RectTransform>() : GetComponent<RectTransform>();
        Vector3 pos = rt.TransformPoint(rt.rect.center);
        pos.z = 0;
        return pos;
    }
}
