/*
 * Progress line over a window of levels from minStartValue to maxStartValue. SetData maps the
 * needed value into that window, and element states are applied only once the line renderer has
 * points to draw.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIInfinityProgressLine : UIProgressLine
{
    protected int minStartValue;
    protected int maxStartValue;

	protected override void SetElementsState()
    {
        StartCoroutine(WaitUntilReady());
    }

    IEnumerator WaitUntilReady()
	{
        yield return new WaitUntil(() => layout.lineRenderer.PointsToDraw > 0);
        var transforms = new List<Transform>();
        for(int i = 0; i < elements.Count; i++)
        {
            int state = State(i, needValue);
            elements[i].SetState(state, i + minStartValue);
            transforms.Add(elements[i].transform);
        }

        layout.Childrens = transforms;
	}

    public void SetData(int needValue, int minStartValue, int maxStartValue)
	{
		this.minStartValue = minStartValue;
		this.maxStartValue = maxStartValue;
		// Example: min 5, max 9 and need 7 give 5 elements and a value of 2.
		SetData(maxStartValue - minStartValue + 1, needValue - minStartValue, 0, false, false);

        layout.lineRenderer.SetVerticesDirty();
	}
}
