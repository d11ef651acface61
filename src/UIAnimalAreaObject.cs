/*
 * Row for one journal animal area. When its origin is set, it looks up the area's data and stores
 * the total quests as max levels and the completed count as the current level. It then shows the
 * name, a lock icon, and a checkmark once every quest is done. Clicks route to the parent
 * container's selection.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIAnimalAreaObject : UIObject<JournalAnimalArea>
{
	public UIAnimalAreaContainer parentContainer;
	public Image panelImage;
	public TMP_Text textElement;
	public GameObject lockImage;
	public bool odd;
	public Button button;
	public GameObject checkmark;
	public AnimalAreaData data;
	bool unlocked;

	private void Start()
	{
		GetComponentInChildren<UINotification>().specialID = data.key;
	}

	protected override void OnOriginSet()
	{
		if (GameController.Instance.AnimalAreaController.TryGetData(Origin.Id, out data))
		{
			Origin.MaxLevels = data.questPack.GetTotalQuestsCount();
			// Completed is total minus available; for example, 10 total and 3 available give level
			// 7 of 10, and the checkmark shows at 10 of 10.
			Origin.CurrentLevel = data.questPack.GetTotalQuestsCount() - data.questPack.GetAvailableQuestsCount();
		}
		UpdateObject();
	}

	public void UpdateObject()
	{
		textElement.text = Origin.LocalizedName;
		unlocked = Origin.Unlocked;
		lockImage.SetActive(!Origin.Unlocked);
		checkmark.SetActive(Origin.Unlocked && Origin.CurrentLevel == Origin.MaxLevels);
	}

	public void OnChoise()
	{
		parentContainer.OnChoiseArea(Origin.Id, this);
	}
}
