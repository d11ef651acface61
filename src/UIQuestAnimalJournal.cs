/*
 * Quest journal for a single animal area; its current pack is that area's quest pack, or null when
 * no area is set.
 */
using Assets.Scripts.Quests;

public class UIQuestAnimalJournal : UIQuestJournal
{
	public AnimalAreaData AnimalArea { get; set; }

	public override BaseQuestPack GetCurrentPack()
	{
		return AnimalArea == null ? null : AnimalArea.questPack;
	}

	public override void SetActive(bool active)
	{
		// When no animal area is unlocked, the play part stays hidden and the button handlers are
		// left untouched.
		if (!GameController.Instance.Journal.UnlockAnyAnimalArea())
		{
			playButtonPart.SetActive(false);
			return;
		}

		playButtonPart.SetActive(active);
		foreach (var matchButton in match3Buttons)
		{
			// Subscribes on activate and unsubscribes on deactivate.
			if (active)
				matchButton.OnClick += OnPlayButtonClick;
			else
				matchButton.OnClick -= OnPlayButtonClick;
		}

		// Showing an area clears that area's notifier.
		if (active && AnimalArea != null)
			GameController.Instance.UINotificationController.RemoveNotifier(UINotificationNames.Names.AreasNode, AnimalArea.key);
	}
}
