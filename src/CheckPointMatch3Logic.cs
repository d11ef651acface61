/*
 * Handles leaving a checkpoint match-3 level. OnInit caches the match-3 data from the event's
 * level part. TryExitFromLevel lets the player leave at once unless that data's key is the level
 * currently loaded, in which case a checkpoint popup decides.
 */
using System;
using Assets.Scripts.Cutscene;
using Match3Engine;
using Match3Level;

[NodeGroup("CheckPoint")]
public class CheckPointMatch3Logic : Match3TaskLogicEventPart
{
	public const string POPUP_CHECKPOINT = "CheckPointPopup";

	[NonSerialized] 
	protected AdditionalMatch3Data data;

	public override void OnInit()
	{
		var levelPart = EventItem.GetPart<LevelEventPart>();

		if (levelPart == null)
		{
			UnityEngine.Debug.LogError("Need LevelEventPart");

			return;
		}
		
		data = levelPart.match3Data;
	}

	public override void TryExitFromLevel(Action success, Action denied)
	{
		if (data.key != LevelLoadController.LevelKey)
		{
			success?.Invoke();

			return;
		}
		
		UIPopupWindow soft_bundle = MonoSingleton<UIMainController>.Instance.GetWindow<UIPopupWindow>(POPUP_CHECKPOINT);

		// Only an accepted popup invokes denied; any other result runs neither callback.
		soft_bundle.OpenPopup(parameters =>
		{
			if (parameters.CallbackType == PopupCallbackType.Accepted)
			{
				denied?.Invoke();
			}
		});
	}
}
