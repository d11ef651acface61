/*
 * Saves which animal areas are unlocked in the journal and writes those flags back on load. Update
 * rebuilds the list from the area controller, keeping only areas that have an unlocked journal
 * entry. Apply runs the base step, then sets Unlocked on each listed journal entry.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class AreaData : BaseData
{
	[Serializable]
	public struct SAreaData
	{
		public bool unlocked;
		public string key;
	}

	public List<SAreaData> areas = new List<SAreaData>();

    public override void Update()
	{
		// One variable serves every entry; Add copies the struct, so later writes do not change
		// items already stored.
		SAreaData areaData;
		areas.Clear();

		Dictionary<string, JournalAnimalArea> journalAnimalAreas = GameController.Instance.Journal.GetJournalAnimalAreas();

		foreach (KeyValuePair<string, AnimalAreaData> animalAreas in GameController.Instance.AnimalAreaController.animalAreas)
		{
			AnimalAreaData animalArea = animalAreas.Value;
			if (!journalAnimalAreas.ContainsKey(animalAreas.Key))
				continue;

			JournalAnimalArea journalAnimalArea = journalAnimalAreas[animalArea.key];

			// Locked areas are skipped, so every saved entry has unlocked set to true.
			if (!journalAnimalArea.Unlocked)
				continue;

			areaData.unlocked = journalAnimalArea.Unlocked;
			areaData.key = animalArea.key;
			areas.Add(areaData);
		}
	}

	public override void Apply()
	{
		base.Apply();

		Dictionary<string, JournalAnimalArea> journalAnimalAreas = GameController.Instance.Journal.GetJournalAnimalAreas();

		// Areas not in the list are left as they are. Each listed key must exist in both
		// dictionaries, or the indexer throws.
		foreach (var area in areas)
		{
			var journalAnimalArea = journalAnimalAreas[area.key];
			var animalAreaData = GameController.Instance.AnimalAreaController.animalAreas[area.key];

			journalAnimalArea.Unlocked = area.unlocked;
		}


	}
}
