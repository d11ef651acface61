/*
 * Shows one booster's journal tile. It reads count, selection and lock state from the game
 * controller and toggles the plus, counter or check mark. Locked images are greyed with a
 * material, and Unlock animates a copy of that material's saturation up to 1.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

/// <summary>
/// Element of booster panel in journal.
/// </summary>
public class UIBoosterElement : MonoBehaviour
{
	private const string MATERIAL_PROPERTY = "_Sat";

	public BoosterType boosterType;
	public TMP_Text countTextElement;
	public UnityEngine.UI.Image[] forLock;
	public GameObject goCounterBack, goPlus, goCounter, goMark;
	public Material blackAndWhite;

	[Space]
	public float UnlockAnimationDuration = 1.0f;

	/// <summary>
	/// Updates to current state.
	/// </summary>
	public void UpdateElement()
	{
		int count = GameController.Instance.GetBoosterCount(boosterType);
		bool isSelected = GameController.Instance.IsBoosterSelected(boosterType);
		bool isLocked = GameController.Instance.IsBoosterLocked(boosterType);

		
		goCounterBack.SetActive(!isLocked);
		// When unlocked, exactly one of these shows: plus at zero, counter when owned but not
		// selected, mark when owned and selected.
		goPlus.SetActive(!isLocked && count == 0);
		goCounter.SetActive(!isLocked && count > 0 && !isSelected);
		goMark.SetActive(!isLocked && count > 0 && isSelected);

		if (!isLocked && count > 0 && !isSelected) countTextElement.text = count.ToString();

		for (int i = 0; i < forLock.Length; i++)
			forLock[i].material = isLocked ? blackAndWhite : UnityEngine.UI.Graphic.defaultGraphicMaterial;
	}

	[ContextMenu("Unlock")]
	public void Unlock()
	{
		// Copies the material so the fade does not change the shared blackAndWhite asset.
		var unlockMaterial = new Material(blackAndWhite);
		for (int i = 0; i < forLock.Length; i++)
			forLock[i].material = unlockMaterial;

		unlockMaterial
			.DOFloat(1f, MATERIAL_PROPERTY, UnlockAnimationDuration)
			.Play();
	}
}
