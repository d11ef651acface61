/*
 * Builds the game's notification tree. MainJournal is the root, with JournalMenu, BusinessMenu and
 * AreasMenu below it and JournalNode under JournalMenu. There is one AreasNode per animal area,
 * keyed by area name, and one BusinessNode per business item, keyed by item name. Init then seeds
 * the counts from available quests, unlocked areas and ready businesses. The constructor reads
 * GameController's area controller and build manager, so both must exist before it runs.
 */
using System.Collections.Generic;
using Assets.Scripts.Quests;
using Business;

public class UINotificationController : UINotificationBaseController
{
	public UINotificationController()
	{
		UINotificationBaseController.Notifier item = new UINotificationBaseController.Notifier(UINotificationNames.Names.MainJournal);
		UINotificationBaseController.Notifier parent = new UINotificationBaseController.Notifier(UINotificationNames.Names.JournalMenu, item);
		UINotificationBaseController.Notifier item2 = new UINotificationBaseController.Notifier(UINotificationNames.Names.JournalNode, parent);
		UINotificationBaseController.Notifier parent2 = new UINotificationBaseController.Notifier(UINotificationNames.Names.BusinessMenu, item);
		UINotificationBaseController.Notifier item3 = new UINotificationBaseController.Notifier(UINotificationNames.Names.AreasMenu, item);
		base._notificationsList.Add(item);
		base._notificationsList.Add(parent);
		base._notificationsList.Add(item2);
		base._notificationsList.Add(parent2);
		base._notificationsList.Add(item3);
		foreach (KeyValuePair<string, AnimalAreaData> item4 in MonoSingleton<GameController>.Instance.AnimalAreaController.animalAreas)
		{
			UINotificationBaseController.Notifier item5 = new UINotificationBaseController.Notifier(UINotificationNames.Names.AreasNode, item3, item4.Key);
			base._notificationsList.Add(item5);
		}
		// Without a build manager or an item list, no BusinessNode entries are created, and
		// business counts added later are ignored.
		if (!(MonoSingleton<GameController>.Instance.BuildManager == null) && MonoSingleton<GameController>.Instance.BuildManager.items != null)
		{
			foreach (BusinessItem item6 in MonoSingleton<GameController>.Instance.BuildManager.items)
			{
				UINotificationBaseController.Notifier item7 = new UINotificationBaseController.Notifier(UINotificationNames.Names.BusinessNode, parent2, item6.name);
				base._notificationsList.Add(item7);
			}
		}
	}

	public override void Init()
	{
		base.Init();
		// The current day's available quest count is added to JournalNode and, through the parent
		// chain, to JournalMenu and MainJournal.
		AddNotifier(UINotificationNames.Names.JournalNode, MonoSingleton<QuestSystem>.Instance.GetCurrentChapter().GetCurrentDay().GetAvailableQuestsCount(), string.Empty);
		foreach (KeyValuePair<string, AnimalAreaPack> animalAreaPack in MonoSingleton<QuestSystem>.Instance.AnimalAreaPacks)
		{
			AnimalAreaPack value = animalAreaPack.Value;
			string areaName = animalAreaPack.Key;
			// Areas that are still locked start at zero.
			if (MonoSingleton<GameController>.Instance.Journal.GetAnimalArea(areaName).Unlocked)
			{
				int availableQuestsCount = value.GetAvailableQuestsCount();
				AddNotifier(UINotificationNames.Names.AreasNode, availableQuestsCount, areaName);
			}
		}
		foreach (BusinessItem item in MonoSingleton<GameController>.Instance.BuildManager.items)
		{
			if (item.Ready())
			{
				// Each ready business counts 1, so BusinessMenu totals the number of ready
				// businesses.
				AddNotifier(UINotificationNames.Names.BusinessNode, 1, item.name);
			}
		}
	}

	public override void AddNotifier(UINotificationNames.Names name, int value = 1, string specialID = "")
	{
		// Area counts are added only for unlocked areas; every other name passes straight to the
		// base method.
		if (name != UINotificationNames.Names.AreasNode || MonoSingleton<GameController>.Instance.Journal.GetAnimalArea(specialID).Unlocked)
		{
			base.AddNotifier(name, value, specialID);
		}
	}
}
