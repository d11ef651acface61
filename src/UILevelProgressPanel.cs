/*
 * Drives the level HUD, which shows the level number, either the move count or the time left, and
 * one collect slot per chip id. Slots are cloned from a template under a container and kept in a
 * dictionary keyed by chip id. HideCollectSlots only deactivates the slots, while ResetAll
 * destroys them and empties the dictionary. Show and Hide change the active state only when it
 * differs from the requested one.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class UILevelProgressPanel : MonoBehaviour
{
    public TMP_Text LevelNumLabel;
    public TMP_Text MovesCountLabel;
    public TMP_Text TimeLeftLabel;

    public GameObject AlertsGlow;
    
    public Transform CollectSlotsContainer;
    public GameObject CollectSlotTemplate;
        
    public Animator AnimatedAnimalObject;

    private Dictionary<int, UICollectTaskInfo> _slots = new Dictionary<int, UICollectTaskInfo>();

    public void Show()
    {
        if (!isActiveAndEnabled)
        {
            gameObject.SetActive(true);
        }
    }

    public void Hide()
    {
        if (isActiveAndEnabled)
        {
            gameObject.SetActive(false);
        }
    }

    public void HideCollectSlots()
    {
        foreach (var pair in _slots)
        {
            pair.Value.gameObject.SetActive(false);
        }
    }

    public void SetLevelNum(int levelNum)
    {
        LevelNumLabel.text = levelNum.ToString();
    }
    
    public void SetMovesCount(int count)
    {
        MovesCountLabel.text = count.ToString();
    }
    
    public void SetTimeLeft(float time)
    {
        // Negative time is clamped to zero, so the label never shows a negative value.
        TimeLeftLabel.text = ToTimerFormat(Mathf.Max(0, time));
    }
    
    /// <summary>
    /// Builds an m:ss string, padding minutes to at least two digits and seconds to exactly two.
    /// For example, 125.7 gives m = 2 and s = 5, which yields "02:05". Minutes are not capped, so
    /// 6000 seconds yields "100:00".
    /// </summary>
    private string ToTimerFormat(float t)
    {
        var res = string.Empty;
        var m = Mathf.FloorToInt(t / 60);
        var s = Mathf.FloorToInt(t - m * 60);

        res += m;
        if (res.Length < 2)
        {
            res = "0" + res;
        }
        
        res += ":";
        
        if (s.ToString().Length < 2)
        {
            res += "0";
        }
        
        res += s;

        return res;
    }

    public void SetTimeLimitMode(bool enabled)
    {
        // The labels' parent objects are switched, so time mode hides the whole moves group and
        // shows the timer group, and the reverse when disabled.
        MovesCountLabel.transform.parent.gameObject.SetActive(!enabled);
        TimeLeftLabel.transform.parent.gameObject.SetActive(enabled);
    }
    
    public void ResetAll()
    {
        foreach (var pair in _slots)
        {
            Destroy(pair.Value.gameObject);
        }
        _slots.Clear();
    }
    
    public UICollectTaskInfo AddSlot(int chipId)
    {
        var obj = Instantiate(CollectSlotTemplate, CollectSlotsContainer, false);
        var slot = obj.GetComponent<UICollectTaskInfo>();
                
        slot.SetIcon(chipId);
        // Adding the same chipId twice throws ArgumentException from Dictionary.Add.
        _slots.Add(chipId, slot);
        return slot;
    }
    
    public UICollectTaskInfo GetSlot(int id)
    {
        UICollectTaskInfo res;
        // An unknown id, or an empty dictionary, returns null instead of throwing.
        if (_slots.Count > 0 && _slots.TryGetValue(id, out res))
            return res;
        return null;
    }
}
