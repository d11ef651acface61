/*
 * Popup that lets the player choose between the local save and the server save. Each choice opens
 * a confirmation popup whose select button calls SelectCallBack, with true for local or false for
 * server, and then closes both windows. OpenWindow records the local level, materials level and
 * coins before the choice, and CloseWindow records them again afterwards and sends both sets to
 * analytics.
 */
using System;
using Match3Engine;
using TMPro;
using UnityEngine.UI;

public class UISavesResolver : UIPopupWindow
{
	public TMP_Text			currentLevelText;
	public TMP_Text			currentCoinsText;
	public TMP_Text			serverLevelText;
	public TMP_Text			serverCoinsText;
	public TMP_Text			currentTimeText;
	public TMP_Text			serverTimeText;
	public UnityEngine.GameObject data;

	public Action<bool>					SelectCallBack;
	public UIAskForSavesResolvePopup askForSavesResolvePopup;

	int levelIdOld;
	int levelIdNew;
	int levelMatIdOld;
	int levelMatIdNew;
	int currencyOld;
	int currencyNew;
	bool isDepositor;

	public void SelectCurrentGame()
	{
		Button.ButtonClickedEvent selectEvent = askForSavesResolvePopup.selectButton.onClick;
		UnityEngine.Events.UnityAction action = new UnityEngine.Events.UnityAction(()=>
		{
			SelectCallBack(true);
			askForSavesResolvePopup.CloseWindow();
			CloseWindow();
		});
		// AddListener adds to the listeners already on the button; it does not replace them.
		selectEvent.AddListener(action);

		askForSavesResolvePopup.ActivateSavePanelLocal(true, currentCoinsText.text, currentLevelText.text);
		askForSavesResolvePopup.OpenWindow();
		askForSavesResolvePopup.OnWindowClosed += () =>
		{
			data.SetActive(true);
		};
		// The main panel stays hidden while the confirmation is open and is shown again through
		// OnWindowClosed.
		data.SetActive(false);
	}
	public void SelectServerSaves()
	{
		Button.ButtonClickedEvent selectEvent = askForSavesResolvePopup.selectButton.onClick;
		UnityEngine.Events.UnityAction action = new UnityEngine.Events.UnityAction(()=>
		{
			SelectCallBack(false);
			askForSavesResolvePopup.CloseWindow();
			CloseWindow();
		});
		selectEvent.AddListener(action);

		askForSavesResolvePopup.ActivateSavePanelServer(true, serverCoinsText.text, serverLevelText.text);
		askForSavesResolvePopup.OpenWindow();
		askForSavesResolvePopup.OnWindowClosed += () =>
		{
			data.SetActive(true);
		};
		data.SetActive(false);
	}

	public override void OpenWindow()
	{
		base.OpenWindow();
		askForSavesResolvePopup.CloseWindow();
		data.SetActive(true);

		// GetLocalSaves must return saves with progressData here; the resolver opens this popup
		// only when a local save exists.
		var lp = GlobalStorageController.Instance.LocalStorage.GetLocalSaves().progressData;
		levelIdOld = lp.Match3Level;
		levelMatIdOld = lp.GetMatch3Data("Materials", Match3Type.Additional).level;
		currencyOld = lp.SavedCoins;
	}

	public override void CloseWindow()
	{
		base.CloseWindow();
		// The select actions call SelectCallBack before CloseWindow, so these values are read
		// after the resolver has handled the choice.
		var lp = GlobalStorageController.Instance.LocalStorage.GetLocalSaves().progressData;
		levelIdNew = lp.Match3Level;
		levelMatIdNew = lp.GetMatch3Data("Materials", Match3Type.Additional).level;
		currencyNew = lp.SavedCoins;
		var lih = GlobalStorageController.Instance.LocalStorage.GetLocalSaves().iapData.IAPHistory;
		isDepositor = lih.IsDepositor();
		
		var track = new TrackUnsyncData()
		{
			levelIdNew = levelIdNew,
			levelIdOld = levelIdOld,
			levelMatIdNew = levelMatIdNew,
			levelMatIdOld = levelMatIdOld,
			coinsNew = currencyNew,
			coinsOld = currencyOld,
			isDepositor = isDepositor,
		};
		MonoSingleton<AnalyticsController>.Instance.TrackUnsync(track);
	}
		

}
