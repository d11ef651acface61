/*
 * Pauses the cutscene dialogue and waits until the player has clicked every listed building that
 * has an event-type interaction modifier. Start adds a click listener for each such building and
 * records it in waitForClick, and OnClick removes it again. The inherited Update finishes the node
 * once IsDone finds the list empty or the SkipNode timer has run out, and finishing unpauses the
 * dialogue.
 */
using System.Collections.Generic;
using Assets.Scripts.Locations;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.Cutscene
{
	public class InteractFindObjectNode : SkipNode
	{
		public List<string> buildingNames;

		private List<Building> waitForClick = new List<Building>();

		public InteractFindObjectNode()
		{
		}

		protected Building Building(string buildingName)
		{
			return MonoSingleton<GameController>.Instance.Locations == null ? null : MonoSingleton<GameController>.Instance.Locations.GetBuildingByName(buildingName);
		}

		public override void Start()
		{
			base.Start();
			var dialogWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UICharacterDialogueWindow>("CharacterDialogue");
			dialogWindow.PauseCutScene(true);

			// Cleared first so a restart holds only this run's buildings. Names that resolve to no
			// building, no interact component or another modifier type are skipped. If none
			// qualify, the list stays empty and the node ends on its first Update.
			waitForClick.Clear();
			foreach (var buildingName in buildingNames)
			{
				var building = Building(buildingName);
				if (building != null)
				{
					var interact = building.Object.buildingInteract;
					if (interact)
					{
						var eventModifier = interact.modifier as BuildingInteractEventModifier;
						if (eventModifier)
						{
							UnityAction clickHandler = () => OnClick(building);
							waitForClick.Add(building);
							eventModifier.m_event.AddListener(clickHandler);
						}
					}
				}
			}
		}

		public override void Finish()
		{
			base.Finish();
			var dialogWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UICharacterDialogueWindow>("CharacterDialogue");
			dialogWindow.PauseCutScene(false);
		}

		public override void ForceFinish()
		{
			base.ForceFinish();
			var dialogWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UICharacterDialogueWindow>("CharacterDialogue");
			dialogWindow.PauseCutScene(false);
		}

		public override bool IsDone()
		{
			return base.IsDone() || waitForClick.Count == 0;
		}

		public void OnClick(Building building)
		{
			if (waitForClick.Contains(building))
			{
				waitForClick.Remove(building);
			}
		}
	}
}
