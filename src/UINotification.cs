/*
 * Notification badge that registers with the game's notification controller on Start and asks it
 * to refresh on Start and on each enable. Activate shows the notifier with "!" for a value of 1
 * and with the number otherwise.
 */
using UnityEngine;
using TMPro;

public class UINotification : MonoBehaviour
{
	public GameObject notifier;
	public UINotificationNames.Names notificationName;
	public TextMeshProUGUI number;
	public string specialID = string.Empty;

	void OnEnable()
	{
		// Skips the refresh while the controller does not exist yet.
		if (GameController.Instance.UINotificationController == null)
			return;
		GameController.Instance.UINotificationController.UpdateNotifications();
	}

	void Start()
	{
		// Starts hidden before registering, so only a later Activate call shows it.
		Disable();
		GameController.Instance.UINotificationController.AddNotificationObject(this);
		GameController.Instance.UINotificationController.UpdateNotifications();
	}

	public void Activate(int value = 1)
	{
		if (notifier)
			notifier.SetActive(true);
		if (value == 1)
			number.text = "!";
		else number.text = value.ToString();
	}

	public void Disable()
	{
		if (notifier)
			notifier.SetActive(false);
	}
}
