/*
 * Hands out preset RectTransform slots by index and activates the chosen slot. An index past the
 * end is logged as an exception instead of being thrown.
 */
using UnityEngine;

public class UIElementPlacement : MonoBehaviour
{
	public RectTransform[] positions;
	
	public RectTransform GetPosition(int i)
	{
		if (i < positions.Length)
		{
			var placement = positions[i];
			placement.gameObject.SetActive(true);

			return placement;
		}
		else 
		{
			Debug.LogException(new System.ArgumentOutOfRangeException(string.Format("Wrong position index - {0}.", i)));
			
			return new RectTransform();
		}
	}
}
