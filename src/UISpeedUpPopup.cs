/*
 * Popup offering to skip a quest's timer. It sets the title, description and button texts,
 * refreshes the remaining time and skip price through a UIUpdater, and places the quest's speed-up
 * character prefab under characterImageRoot. Accepting either skips the timer and closes the
 * popup, or opens the bank popup.
 */
using System;
using UnityEngine;

public class UISpeedUpPopup : UIPopupWindow
{
    public TMPro.TMP_Text titleTextElement;
    public TMPro.TMP_Text descriptionTextElement;
    public TMPro.TMP_Text timerTextElement;
    public TMPro.TMP_Text buttonTextElement;
    public TMPro.TMP_Text skipPriceTextElement;

    public UIUpdater timerUpdater;

    public Transform characterImageRoot;
    private Assets.Scripts.Quests.Quest _targetQuest;
    private string _prevCharacterImageName;
    private GameObject _goCharacterImage;

    [Header("Analytics")]
    [Constants("BuyIapSourceTypes")]
    public IntConstant buySourceTypeId;
    [Constants("BuyIapSources")]
    public IntConstant buySourceId;

    /// <summary>
    /// Tries quest-specific keys in the Quests table: quest 7 looks up "7.SpeedUpPopup.Title" and
    /// "7.SpeedUpPopup.Text". If a key is missing, it falls back to the generic Common entry. The
    /// button text always comes from Common.
    /// </summary>
    public void OpenPopup(Action<PopupCallbackParameters> callback, Assets.Scripts.Quests.Quest targetQuest)
    {
        string title = string.Format("{0}.SpeedUpPopup.Title", targetQuest.Id);
        string titleText = Language.Has(title, "Quests") ? Language.Get(title, "Quests") : Language.Get("SpeedUpPopup.Title", "Common");

        string description = string.Format("{0}.SpeedUpPopup.Text", targetQuest.Id);
        string descriptionText = Language.Has(description, "Quests") ? Language.Get(description, "Quests") : Language.Get("SpeedUpPopup.Text", "Common");

        string buttonText = Language.Get("SpeedUpPopup.ButtonText", "Common");

        OpenPopup(callback, targetQuest, titleText, descriptionText, buttonText);
    }

    public void OpenPopup(Action<PopupCallbackParameters> callback, Assets.Scripts.Quests.Quest targetQuest, string titleText, string descriptionText, string buttonText)
    {
        OpenPopup(callback, false);
        _targetQuest = targetQuest;
        titleTextElement.text = titleText;
        descriptionTextElement.text = descriptionText;
        buttonTextElement.text = buttonText;

        // UpdateTimer and UpdateCharacterImage both read _targetQuest, so they run only after that
        // field is assigned above.
        timerUpdater.StartUpdater(UpdateTimer, 1f);

        UpdateCharacterImage();
    }

    public void OnAcceptButtonClick()
    {
        // On false the speed-up popup stays open. The bank popup opens with the analytics source
        // ids and an empty callback.
        bool isSpeededUp = _targetQuest.SkipTimer();

        if (isSpeededUp)
        {
            CloseWindow(new PopupCallbackParameters()
            {
                CallbackType = PopupCallbackType.Accepted
            });

            return;
        }

        UIBankPopup bankWindow = UIMainController.Instance.GetWindow<UIBankPopup>("BankPopup");
        bankWindow.OpenPopup(buySourceTypeId, buySourceId, x =>
        {

        }, false);
    }

    private void UpdateTimer()
    {
        // The timer text is rewritten only while time remains, so at zero the last value stays
        // shown. The price is refreshed on every tick.
        int quest = _targetQuest.GetRemainingTime();
        if (quest > 0)
        {
            timerTextElement.text = TextUtils.SecondsToText(quest);
        }

        int price = _targetQuest.GetSkipPrice();
        skipPriceTextElement.text = price.ToString();
    }

    private void UpdateCharacterImage()
    {
        // With no character configured, any existing image is dropped and none is shown.
        if (String.IsNullOrEmpty(_targetQuest.SpeedupCharacter))
        {
            RemovePreviousCharacterImage();
            return;
        }

        if (_targetQuest.SpeedupCharacter.Equals(_prevCharacterImageName))
        {
            return;
        }

        // The old instance is destroyed before loading, so at most one character image sits under
        // the root.
        RemovePreviousCharacterImage();

        var db = MonoSingleton<AssetBundlesLoader>.Instance.GetResourceAsset<GameObjectDataBase>("commonresources", "DialoguePrefabs", "DialoguePrefabs", "asset", false);
        var go = db.GetAsset(_targetQuest.SpeedupCharacter);
        // If the name is absent from the DialoguePrefabs database, the root is left empty because
        // the old image was already removed.
        if (go == null)
            return;

        _goCharacterImage = Instantiate(go);
        // Passing false keeps the prefab's local transform instead of preserving its world
        // position.
        _goCharacterImage.transform.SetParent(characterImageRoot, false);
        SetCharacterImageDirty();
    }

    private void RemovePreviousCharacterImage()
    {
        if (_goCharacterImage != null)
        {
            Destroy(_goCharacterImage);
            _goCharacterImage = null;
        }
    }

    private void SetCharacterImageDirty()
    {
        // Toggling the root off and on makes components under it run their disable and enable
        // callbacks again with the new child in place.
        characterImageRoot.gameObject.SetActive(false);
        characterImageRoot.gameObject.SetActive(true);
    }
}
