/*
 * Fills a pooled list of animal area rows in three passes: unlocked areas with quests available,
 * then unlocked areas with none, then locked ones. Rows alternate two background sprites so they
 * stripe. The selected area is tracked by id in currentKey; when nothing is selected, the first
 * unlocked area with quests is chosen automatically. The selection drives the quest journal panel
 * to show that area's quest pack. The empty panel is moved to the end, and it takes the next
 * stripe sprite when every area is unlocked.
 */
using System.Linq;
using Assets.Scripts.Quests;
using UnityEngine;
using UnityEngine.UI;

public class UIAnimalAreaContainer : UIContainerWithPool<UIAnimalAreaObject, JournalAnimalArea, string>
{
	public UIQuestAnimalJournal animalJournal;
	public Sprite locked;
	public Sprite available_0;
	public Sprite available_1;
	public Sprite selected;
	public RectTransform emptyPanel;
	/// <summary>
	/// Id of the selected area; empty means no selection yet.
	/// </summary>
	public string currentKey;

	protected override string GetKey(JournalAnimalArea origin)
	{
		return origin.Id;
	}

	public override void UpdateContainer()
	{
		var allAreas = GameController.Instance.Journal.GetAllJournalAnimalAreas();

		// Flips after each added row across all three passes, so the stripes continue. For
		// example, rows 1, 2 and 3 get available_0, available_1 and available_0.
		bool odd = true;
		foreach (var animalArea in allAreas)
		{
			if (!animalArea.Unlocked)
				continue;

			var availableCount = QuestSystem.Instance.GetAnimalAreaPack(animalArea.Id).GetAvailableQuestsCount();
			if (availableCount == 0)
				continue;
			AddAnimalArea(animalArea, odd, availableCount);
			odd = !odd;
		}

		foreach (var animalArea in allAreas)
		{
			if (!animalArea.Unlocked)
				continue;

			var availableCount = QuestSystem.Instance.GetAnimalAreaPack(animalArea.Id).GetAvailableQuestsCount();
			if (availableCount != 0)
				continue;
			AddAnimalArea(animalArea, odd, availableCount);
			odd = !odd;
		}

		foreach (var animalArea in allAreas)
		{
			if (animalArea.Unlocked)
				continue;
			AddAnimalArea(animalArea, odd, 0);
			odd = !odd;
		}

		// odd now holds the stripe for the slot after the last row, so the empty panel continues
		// the pattern.
		if (allAreas.All(a => a.Unlocked))
			emptyPanel.GetComponentInChildren<Image>().sprite = odd ? available_0 : available_1;

		// If no row was auto-selected, the first pooled entry is chosen.
		if (string.IsNullOrEmpty(currentKey))
			FirstOrDefault().Value.OnChoise();
		emptyPanel.SetAsLastSibling();
		base.UpdateContainer();
	}

	public void AddAnimalArea(JournalAnimalArea animalArea, bool odd, int questCount)
	{
		// Reuses the pooled object for an area already present, so repeated updates don't
		// duplicate rows.
		if (!Contains(animalArea))
			Add(animalArea);
		var areaObject = GetByOrigin(animalArea);
		areaObject.UpdateObject();
		areaObject.panelImage.sprite = animalArea.Unlocked ? (odd ? available_0 : available_1) : locked;
		areaObject.odd = odd;
		// The first unlocked area with quests seen while currentKey is empty becomes the
		// selection; OnChoiseArea then sets currentKey, which blocks later matches.
		if (string.IsNullOrEmpty(currentKey) && animalArea.Unlocked && questCount > 0)
			OnChoiseArea(animalArea.Id, areaObject);
		// Reapplies the selected sprite to the chosen area, because the stripe assignment above
		// overwrote it.
		if(!string.IsNullOrEmpty(currentKey) && currentKey == animalArea.Id)
			OnChoiseArea(animalArea.Id, areaObject);
		areaObject.parentContainer = this;
	}

	public void OnExitFromAnimalQuestJournal()
	{
		GameController.Instance.AnimalAreaController.activeData = null;
		animalJournal.SetActive(false);
		animalJournal.gameObject.SetActive(false);
		gameObject.SetActive(false);
	}

	public void OnReturnFromQuestJournal()
	{
		// Runs the exit first to reset the active data and hide everything, then reopens and
		// reselects the stored area so the journal is rebuilt.
		OnExitFromAnimalQuestJournal();
		animalJournal.gameObject.SetActive(true);
		gameObject.SetActive(true);
		if (!string.IsNullOrEmpty(currentKey))
			OnChoiseArea(currentKey);
	}

	public void OnChoiseArea(string key)
	{
		var animalArea = GameController.Instance.Journal.GetAnimalArea(key);
		var areaObject = GetByOrigin(animalArea);
		OnChoiseArea(key, areaObject);
	}

	public void OnChoiseArea(string key, UIAnimalAreaObject uiAreaOject)
	{
		// Restores the previous selection's stripe before highlighting the new one; locked rows
		// keep the locked sprite.
		if (!string.IsNullOrEmpty(currentKey))
		{
			var currentObject = GetByOrigin(GameController.Instance.Journal.GetAnimalArea(currentKey));
			if (currentObject.Origin.Unlocked)
				currentObject.panelImage.sprite = currentObject.odd ? available_0 : available_1;
		}

		if (uiAreaOject.Origin.Unlocked)
		{
			uiAreaOject.panelImage.sprite = selected;
			AnimalAreaData animalAreaData;
			// With no data for the key, it returns early, leaving the row highlighted but the
			// journal and currentKey unchanged.
			if (!GameController.Instance.AnimalAreaController.TryGetData(key, out animalAreaData))
				return;
			GameController.Instance.AnimalAreaController.activeData = animalAreaData;
			animalJournal.AnimalArea = animalAreaData;
		}
		else
		{
			// For locked areas the journal's pack is cleared, so GetCurrentPack returns null.
			animalJournal.AnimalArea = null;
		}
		animalJournal.gameObject.SetActive(true);
		animalJournal.SetActive(true);
		animalJournal.UpdateQuests();
		currentKey = key;
	}

	public void ClearContainer()
	{
		DestroyAllInstances();
	}
}
