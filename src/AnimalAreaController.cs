using System.Collections.Generic;
using Assets.Scripts.Quests;

/// <summary>
/// One AnimalAreaData per animal area pack of the quest system, and the area open in the journal.
/// </summary>
public class AnimalAreaController
{
    public Dictionary<string, AnimalAreaData> animalAreas = new Dictionary<string, AnimalAreaData>();

    public AnimalAreaData activeData;

    public void LoadFromQuestSystem(QuestSystem questSystem)
    {
        animalAreas.Clear();
        activeData = null;
        foreach (KeyValuePair<string, AnimalAreaPack> pair in questSystem.AnimalAreaPacks)
            animalAreas.Add(pair.Key, new AnimalAreaData(pair.Key, pair.Value));
    }

    public bool TryGetData(string key, out AnimalAreaData data)
    {
        data = null;
        return !string.IsNullOrEmpty(key) && animalAreas.TryGetValue(key, out data);
    }
}
