/*
 * Window for cutscene dialogue. It types out localized lines, shows the speaker's name on the left
 * or right, drives the accept button, and owns the dialogue objects that cutscene nodes animate or
 * re-sprite by name. Those objects are created on first use from Resources and kept in
 * _dialogueObjects. They are hidden whenever the panel hides and destroyed when the window closes.
 * ShowAcceptButton stores an action; OnAcceptedButtonClick first completes the typing tween and
 * only on a later click runs that action.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Cutscene;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UICharacterDialogueWindow : UIBaseWindow
{
	public Image characterImage;

	public Image secondCharacterImage;

	public Image backImage;

	public TMP_Text characterNameTextElement;

	public TMP_Text characterNameRightTextElement;

	public TMP_Text dialogueTextElement;

	public GameObject goCharacterNameLeft;

	public GameObject goCharacterNameRight;

	public GameObject goAcceptButton;

	public Transform dialogueObjectsRoot;

	public UIElementBaseAnimation dialogueAnimation;

	private UIDialogueBubble _dialogueBubble;

	/// <summary>
	/// Keyed by the name cutscene nodes pass in; each name maps to one instance until CloseWindow
	/// clears the dictionary.
	/// </summary>
	private Dictionary<string, BaseDialogueGameObject> _dialogueObjects = new Dictionary<string, BaseDialogueGameObject>();

	private Action _acceptButtonClick;

	/// <summary>
	/// Tween for the current line's typing; OnAcceptedButtonClick checks it to finish the typing
	/// early.
	/// </summary>
	private Tweener dialogueTweeneer;

	public bool IsDialoguePanelShown { get; private set; }

	public UIDialogueBubble DialogueBubble
	{
		get
		{
			// Taken from the GameUI window on first access and cached after that.
			if (_dialogueBubble == null)
			{
				_dialogueBubble = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI").dialogueBubble;
			}
			return _dialogueBubble;
		}
	}

	protected override void CreateWindow()
	{
		base.CreateWindow();
		// The window starts with the panel hidden at once, with no animation.
		HideDialoguePanel(true);
	}

	public override void CloseWindow()
	{
		base.CloseWindow();
		// Hides the panel, then destroys every dialogue object, so the next cutscene creates them
		// again.
		HideDialoguePanel(true);
		ClearDialogueObjects();
	}

	public override void OpenWindow()
	{
		// The HUD is hidden before the base class opens this window.
		MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI").HideHUD();
		base.OpenWindow();
	}

	public void OpenCutScene()
	{
		OpenWindowInQueue();
		// The accept button stays hidden until ShowAcceptButton is called.
		goAcceptButton.SetActive(false);
	}

	public void PauseCutScene(bool isPause)
	{
		backImage.enabled = !isPause;
	}

	public void ShowDialoguePanel()
	{
		dialogueAnimation.ShowElement(UIAnimationMode.Force);
		IsDialoguePanelShown = true;
	}

	public void HideCutScene()
	{
		HideDialoguePanel(true);
		CloseWindow();
	}

	public void HideDialoguePanel(bool immediately = false)
	{
		dialogueAnimation.HideElement((!immediately) ? UIAnimationMode.Smooth : UIAnimationMode.Force);
		HideAllDialogueObjects();
		IsDialoguePanelShown = false;
	}

	public void ShowDialogText(string characterName, string textKey, DialogueNamePosition namePosition = DialogueNamePosition.Left)
	{
		CharacterSystem.BaseCharacter characterByName = MonoSingleton<GameController>.Instance.GetCharacterByName(characterName, true);
		if (characterByName != null)
		{
			// The bubble over the speaker shows only "..." while the full line goes to the panel.
			// A speaker not found by name gets no bubble.
			DialogueBubble.Show(characterByName, "...");
		}
		SetNameText(characterName, namePosition);
		string text = Language.Get(textKey, "Dialogues");
		text = TextUtils.ReplaceDialogueTextByUserInput(text);
		dialogueTextElement.text = string.Empty;
		// Typing takes 0.02 s per character, so a 150-character line is revealed over 3 s.
		float duration = (float)text.Length * 0.02f;
		// This cast requires dialogueTextElement to be a TextMeshProUGUI.
		TextMeshProUGUI textMesh = (TextMeshProUGUI)dialogueTextElement;
		textMesh.text = text;
		textMesh.maxVisibleCharacters = 0;
		dialogueTweeneer = textMesh.DOMaxVisibleCharacters(text.Length, duration);
		dialogueTweeneer.Play();
	}

	public void ShowAcceptButton(Action acceptButtonClick)
	{
		goAcceptButton.SetActive(true);
		_acceptButtonClick = acceptButtonClick;
	}

	public void HideAcceptButton()
	{
		goAcceptButton.SetActive(false);
		_acceptButtonClick = null;
	}

	public bool OnAcceptedButtonClick()
	{
		// Returns true when the click was consumed. A click while the text is still typing only
		// completes the tween.
		if (dialogueTweeneer != null && dialogueTweeneer.IsPlaying())
		{
			dialogueTweeneer.Complete();
			return true;
		}
		if (_acceptButtonClick != null)
		{
			// The stored action runs before HideAcceptButton clears it.
			_acceptButtonClick();
			HideAcceptButton();
			return true;
		}
		// A visible button with no stored action is simply hidden.
		if (goAcceptButton.activeSelf)
		{
			HideAcceptButton();
			return true;
		}
		return false;
	}

	public void OnSkipButtonClick()
	{
		MonoSingleton<ActionManager>.Instance.SkipDialogActions();
	}

	public void PlayDialogueAnimation(string dialogueObjectName, DialogueObjectActionType type, string actionValue)
	{
		BaseDialogueGameObject dialogueGO = GetDialogueGO(dialogueObjectName);
		dialogueGO.DoAction(type, actionValue);
	}

	public void ChangeDialogueSprite(string dialogueObjectName, DialogueGameObjectSpriteType spriteType, string spriteName)
	{
		BaseDialogueGameObject dialogueGO = GetDialogueGO(dialogueObjectName);
		// The prefab for the new sprite is looked up by spriteName in the DialoguePrefabs asset
		// from the commonresources bundle.
		GameObjectDataBase resourceAsset = MonoSingleton<AssetBundlesLoader>.Instance.GetResourceAsset<GameObjectDataBase>("commonresources", "DialoguePrefabs", "DialoguePrefabs", "asset", false);
		GameObject prefabToShow = resourceAsset.GetAsset(spriteName);
		dialogueGO.ChangeCharacterImage(spriteType, prefabToShow);
	}

	public bool IsAnimationPlaying(string dialogueObjectName)
	{
		BaseDialogueGameObject value;
		// An unknown name counts as not playing.
		return _dialogueObjects.TryGetValue(dialogueObjectName, out value) && value.IsActionPlaying();
	}

	private void SetNameText(string character, DialogueNamePosition namePosition = DialogueNamePosition.Left)
	{
		// Any other position leaves both name elements unchanged.
		switch (namePosition)
		{
		case DialogueNamePosition.Left:
			characterNameTextElement.text = GetLocalizedCharacterName(character);
			goCharacterNameLeft.SetActive(true);
			goCharacterNameRight.SetActive(false);
			break;
		case DialogueNamePosition.Right:
			characterNameRightTextElement.text = GetLocalizedCharacterName(character);
			goCharacterNameLeft.SetActive(false);
			goCharacterNameRight.SetActive(true);
			break;
		}
	}

	private string GetLocalizedCharacterName(string character)
	{
		// For example, character "Fox" is looked up as key "CharacterName.Fox" in the Dialogues
		// table.
		return Language.Get($"CharacterName.{character}", "Dialogues");
	}

	private BaseDialogueGameObject GetDialogueGO(string dialogueObjectName)
	{
		if (!_dialogueObjects.ContainsKey(dialogueObjectName))
		{
			CreateDialogueGO(dialogueObjectName);
		}
		return _dialogueObjects[dialogueObjectName];
	}

	private void CreateDialogueGO(string dialogueObjectName)
	{
		// The prefab path is "DialogueGO/" plus the object name. The instance is parented without
		// keeping its world position.
		GameObject gameObject = Resources.Load<GameObject>("DialogueGO/" + dialogueObjectName);
		BaseDialogueGameObject component = UnityEngine.Object.Instantiate(gameObject).GetComponent<BaseDialogueGameObject>();
		component.transform.SetParent(dialogueObjectsRoot, false);
		_dialogueObjects.Add(dialogueObjectName, component);
		SetRootDirty();
	}

	private void SetRootDirty()
	{
		// Turning the root off and on makes Unity run OnDisable and OnEnable again on its active
		// children, including the new object.
		dialogueObjectsRoot.gameObject.SetActive(false);
		dialogueObjectsRoot.gameObject.SetActive(true);
	}

	private void HideAllDialogueObjects()
	{
		foreach (BaseDialogueGameObject value in _dialogueObjects.Values)
		{
			// Objects are sent Hide rather than destroyed, so they can be reused until the window
			// closes.
			value.DoAction(DialogueObjectActionType.Hide, string.Empty);
		}
	}

	private void ClearDialogueObjects()
	{
		foreach (BaseDialogueGameObject value in _dialogueObjects.Values)
		{
			UnityEngine.Object.Destroy(value.gameObject);
		}
		_dialogueObjects.Clear();
	}

	public void AcceptButtonClick()
	{
		OnAcceptedButtonClick();
	}

	public override void TryCloseWindowByEscapeButton()
	{
		// Escape acts like the accept button rather than closing the window.
		AcceptButtonClick();
	}
}
