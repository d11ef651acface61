/*
 * Reads the animal area ids from the quests XML into a lookup by id and a list in file order, both
 * holding the same area objects, and unlocks areas on request. ReadData must run before any
 * lookup, since both collections start empty and it rebuilds them. Unlocking marks the area,
 * starts its pack's zero quests and resets the area's notifier.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Assets.Scripts.Quests;
using UnityEngine;

/// <summary>
/// The journal's animal areas, in the order of the quests data, and their unlock state.
/// </summary>
public class JournalController
{
    private readonly Dictionary<string, JournalAnimalArea> _animalAreas = new Dictionary<string, JournalAnimalArea>();
    private readonly List<JournalAnimalArea> _orderedAreas = new List<JournalAnimalArea>();

    /// <summary>
    /// Reads the area ids from the quests data; every area starts locked until the save is
    /// applied.
    /// </summary>
    public void ReadData()
    {
        // Clearing first lets ReadData run again without duplicates, and every area comes back
        // locked.
        _animalAreas.Clear();
        _orderedAreas.Clear();

        TextAsset asset = QuestSystem.GetQuestsData();
        if (asset == null)
            return;

        using (XmlReader reader = XmlReader.Create(new StringReader(asset.text)))
        {
            // ReadToFollowing finds each animalArea element at any depth, in document order.
            while (reader.ReadToFollowing("animalArea"))
            {
                string id = reader.GetAttribute("id");
                // A repeated id keeps the first area, so the list and the dictionary stay the same
                // size.
                if (string.IsNullOrEmpty(id) || _animalAreas.ContainsKey(id))
                    continue;
                JournalAnimalArea area = new JournalAnimalArea(id);
                _animalAreas.Add(id, area);
                _orderedAreas.Add(area);
            }
        }
    }

    public Dictionary<string, JournalAnimalArea> GetJournalAnimalAreas()
    {
        return _animalAreas;
    }

    public List<JournalAnimalArea> GetAllJournalAnimalAreas()
    {
        return _orderedAreas;
    }

    public JournalAnimalArea GetAnimalArea(string id)
    {
        JournalAnimalArea area;
        if (string.IsNullOrEmpty(id) || !_animalAreas.TryGetValue(id, out area))
            return null;
        return area;
    }

    /// <summary>
    /// Unlocks the area and runs its quests that start at once.
    /// </summary>
    public void UnlockAnimalArea(string id)
    {
        JournalAnimalArea area = GetAnimalArea(id);
        // Returning early for an unlocked area keeps its zero quests from running twice.
        if (area == null || area.Unlocked)
            return;

        area.Unlocked = true;

        AnimalAreaPack pack = MonoSingleton<QuestSystem>.Instance.GetAnimalAreaPack(id);
        if (pack != null)
        {
            pack.RunZeroQuests();
            UINotificationController notifications = MonoSingleton<GameController>.Instance.UINotificationController;
            if (notifications != null)
            {
                // Removing first leaves one notifier for the area, holding the current count of
                // available quests.
                notifications.RemoveNotifier(UINotificationNames.Names.AreasNode, id);
                notifications.AddNotifier(UINotificationNames.Names.AreasNode, pack.GetAvailableQuestsCount(), id);
            }
        }
    }

    public bool UnlockAnyAnimalArea()
    {
        // Unlocks nothing; it returns true when at least one area is unlocked.
        return _orderedAreas.Any(x => x.Unlocked);
    }

    public bool AnyLockedAnimalArea()
    {
        return _orderedAreas.Any(x => !x.Unlocked);
    }
}
