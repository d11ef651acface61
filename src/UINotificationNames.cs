/*
 * Names for the notification counters; UINotification badges are matched against these values
 * along with a specialID.
 */
using UnityEngine;

public class UINotificationNames : MonoBehaviour
{
	public enum Names
	{
		MainJournal,
		JournalMenu,
		JournalNode,
		BusinessMenu,
		BusinessNode,
		AreasMenu,
		AreasNode,
		PhotosMenu,
		PhotosNode
	}
}
