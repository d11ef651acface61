/*
 * Hearts message badge that hides itself at zero or fewer messages and shows the count otherwise;
 * clicking it opens the lives inbox popup.
 */
using TMPro;
using UnityEngine;

public class UIHeartsNotificationElement : MonoBehaviour
{
	public TMP_Text heartsMessagesTextElement;
	
	int MessagesCount;

	public void UpdateElement(int MessagesCount)
	{
		if (MessagesCount > 0)
		{
			gameObject.SetActive(true);
			heartsMessagesTextElement.text = MessagesCount.ToString();
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	public void OnButtonClick()
	{
		var window = MonoSingleton<UIMainController>.Instance.GetWindow<UILivesInboxPopup>("LivesInboxPopup");
		window.OpenPopup(null, false);
	}
}
