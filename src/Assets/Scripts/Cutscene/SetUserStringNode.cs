#define HL_NO_LOCALIZATION
using System;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

namespace Assets.Scripts.Cutscene
{
	[System.Serializable]
	public class SetUserStringNode : ActionNode
	{
		public bool showWindow = true;
		public string inputStringKey;
		public string localizationTextKey;
		public int characterLimit;
		private string defaultValue;
		private UIUserInputWindow _userInputWindow;
		const string DEFAULT_NAME = "UserInput.DefaultName";
		
		public SetUserStringNode()
		{
		}

		public override void Start()
		{
			base.Start();
			defaultValue = Language.Get(DEFAULT_NAME, "Dialogues");
			if (showWindow)
			{
				_userInputWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIUserInputWindow>("UserInput");
				string text = Language.Get(localizationTextKey, "Dialogues");
				UserInputPopupParameters parameters = new UserInputPopupParameters
				{
					Text = text,
					CharacterLimit = characterLimit,
					InitialValue = defaultValue
				};
				_userInputWindow.OpenPopup(OnTextEnter, parameters);
			}
			else
			{
				ForceFinish();
			}
		}

		public override void ForceFinish()
		{
			SetDefaultValue();
			base.ForceFinish();
		}

		public override void Update()
		{
			if (_userInputWindow != null && _userInputWindow.IsWindowCompletelyClosed())
			{
				Finish();
			}
		}

		private void OnTextEnter(PopupCallbackParameters obj)
		{
			string str = obj.CustomData as string;
			MonoSingleton<GameController>.Instance.SetUserInput(inputStringKey, string.IsNullOrEmpty(str) ? defaultValue : str);
		}

		private void SetDefaultValue()
		{
			MonoSingleton<GameController>.Instance.SetUserInput(inputStringKey, defaultValue);
		}
	}
}
