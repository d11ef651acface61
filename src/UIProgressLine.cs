using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Progress shown as a line of steps, one element per value: steps before the reached value are
/// passed, the step at it is current, the rest are locked. The elements are numbered from 1.
/// </summary>
public class UIProgressLine : UIProgress
{
    private const int STATE_PASSED = 0;
    private const int STATE_CURRENT = 1;
    private const int STATE_LOCKED = 2;

    public UIProgressLineLayout layout;
    public UIEventStateElement elementTemplate;

    protected List<UIEventStateElement> elements = new List<UIEventStateElement>();
    protected int needValue;

    public override void SetData(int maxValue, int needValue, int oldValue, bool needAnimation, bool isFull = false)
    {
        this.needValue = needValue;

        while (elements.Count < maxValue)
        {
            elements.Add(this.InstantiateClone(elementTemplate, Sibling.SetAsLastSibling));
        }
        while (elements.Count > maxValue)
        {
            Destroy(elements[elements.Count - 1].gameObject);
            elements.RemoveAt(elements.Count - 1);
        }
        elementTemplate.gameObject.SetActive(false);

        SetElementsState();
    }

    protected virtual void SetElementsState()
    {
        var transforms = new List<Transform>();
        for (int i = 0; i < elements.Count; i++)
        {
            elements[i].SetState(State(i, needValue), i + 1);
            transforms.Add(elements[i].transform);
        }
        layout.Childrens = transforms;
    }

    protected int State(int index, int value)
    {
        if (index < value)
        {
            return STATE_PASSED;
        }
        return index == value ? STATE_CURRENT : STATE_LOCKED;
    }
}
