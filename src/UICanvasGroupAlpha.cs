/*
 * Shows and hides a CanvasGroup by setting its alpha to 1 or 0. SetActive also switches input on
 * or off. Reset picks up a CanvasGroup on the same object when the component is added or reset in
 * the editor.
 */
using UnityEngine;

public class UICanvasGroupAlpha : MonoBehaviour
{
	public CanvasGroup canvasGroup;
	
	public void Show(bool visible = true)
	{
		canvasGroup.alpha = visible ? 1 : 0;
	}
	
	public void Hide(bool visible = false)
	{
		canvasGroup.alpha = visible ? 1 : 0;
	}

	public void SetActive(bool value)
	{
		canvasGroup.alpha = value ? 1 : 0;
		canvasGroup.interactable = value;
	}

	public void SetInteractable(bool value)
	{
		canvasGroup.interactable = value;
	}
	
	private void Reset()
    {
        if (GetComponent<CanvasGroup>())
        {
            canvasGroup = GetComponent<CanvasGroup>();
        }
    }
}
