/*
 * Decides whether the player keeps the local save or takes the server one, at start-up, on a save
 * mismatch, or when a second account conflicts. Every entry point builds a conflict case for
 * ResolveSaveConflict, which loads the server save and runs a chain of checks that keep the local
 * save automatically; if none of them applies, it shows UISavesResolver. OnConflictResolved then
 * uploads the local save or installs the server one, reloads the main scene outside the splash
 * screen, and invokes the case's callback.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;


public class SavesConflictResolver
{
	/// <summary>
	/// Set from the behaviour when resolving begins and set to Resolved when a result is applied.
	/// On the splash screen, any value other than NotResolving blocks new requests.
	/// </summary>
	public ResolveStatus CurrentResolveStatus	{ get; private set; }

	private BaseResolverBehaviour _onLoginResolver	 	= new OnStartResolverBehaviour();
	private	BaseResolverBehaviour _onMismatchResolver 	= new OnMismatchResolverBehaviour();

	
	public void ResolveSaveConflictOnStart(GameServerAccount userAccount, Action<ResolveResult> callback)
	{
		var saveConflict 				= new ConflictCase();
		saveConflict.account 			= userAccount;
		saveConflict.callback			= callback;
		saveConflict.behaviour 			= _onLoginResolver;
		// Only this entry point marks the case as initial, which enables the device-and-sync
		// shortcut in ResolveSaveConflict.
		saveConflict.IsInitialConflictCase = true;
	
		ResolveSaveConflict(saveConflict);
	}

	public void ResolveSaveConflictOnMismatch(GameServerAccount userAccount, Action<ResolveResult> callback)
	{
		var saveConflict				= new ConflictCase();
		saveConflict.account			= userAccount;
		saveConflict.callback			= callback;
		saveConflict.behaviour			= _onMismatchResolver;

		ResolveSaveConflict(saveConflict);
	}

	/// <summary>
	/// Uses the start-up behaviour too; because the case is an AccountsConflictCase, the result
	/// goes to OnAccountConflictResolved.
	/// </summary>
	public void ResolveAccountConflictOnStart(GameServerAccount userAccount, GameServerAccount conflictAccount, string reason, Action<ResolveResult> callback)
	{
		var saveConflict				= new AccountsConflictCase();
		saveConflict.account			= userAccount;
		saveConflict.callback			= callback;
		saveConflict.behaviour			= _onLoginResolver;

		saveConflict.conflictAccount	= conflictAccount;
		saveConflict.reason				= reason;
		
		ResolveSaveConflict(saveConflict);
	}


	private void ResolveSaveConflict(ConflictCase cc)
	{
		// A request is dropped only on the splash screen after one has already started, and a
		// dropped request's callback is never called. On other scenes every call starts a new
		// resolve.
		var isSplash = SceneManager.GetActiveScene().name == "SplashScreen" && CurrentResolveStatus != ResolveStatus.NotResolving;
		
		if (isSplash)
			return;
		
		CurrentResolveStatus = cc.behaviour.GetResolvingStatus();
		
		//Запрашиваем серверное сохранение, в call-back'e обрабатываем локально
		GameServer.Instance.LoadSave(cc.GetSyncAccount(), serverSave =>
		{
			// The local save is read only when the server reply arrives, not when the request is
			// made.
			cc.localState  = GlobalStorageController.Instance.LocalStorage.GetLocalSaves();
			cc.serverSave = serverSave;

			if (serverSave.Status == GameServerResponseStatus.GameError)	 //Не дошли до сервера / получили 404 статус
			{
				OnConflictResolved(cc, ResolveResult.KeepLocalSaves);
				return;
			}

			if (serverSave.data.state == null)									//серверное сохранение отсутствует
			{
				OnConflictResolved(cc, ResolveResult.KeepLocalSaves);
				return;
			}

			if (serverSave.data.uls)											//пользователь активно пользуется локальным прогрессом на нескольких устройствах
			{
				OnConflictResolved(cc, ResolveResult.KeepLocalSaves);
				return;
			}

			if (cc.localState == null)											//нет сохранений локально и есть на сервере
			{
				Debug.LogFormat("Get server state, level = {0}", 				cc.serverSave.data.state.progressData.Match3Level); 
				OnConflictResolved(cc, ResolveResult.GetServerSaves);
				return;
			}
			
			long parsed;
			
			// Keeps local saves without asking only for a non-account case from the start-up path,
			// where the server date parses as a long, the local sync value is set and the server
			// save came from this device id.
			bool isInitConflict =  cc is AccountsConflictCase == false
			                       && string.IsNullOrEmpty(serverSave.data.date) == false
			                       && long.TryParse(serverSave.data.date, out parsed)
			                       && cc.IsInitialConflictCase 
			                       && IsSyncDataMatch(cc.localState, cc.serverSave.data.state);
			
			if (isInitConflict)
			{
				Debug.LogFormat("serverSave.data.date = {0},IsSyncDataMatch = {1},sm3 = {2}, lm3 = {3}", serverSave.data.date,IsSyncDataMatch(cc.localState, cc.serverSave.data.state),cc.serverSave.data.state.progressData.Match3Level, cc.localState.progressData.Match3Level);

				OnConflictResolved(cc, ResolveResult.KeepLocalSaves);
				return;
			}

			// Auto-merge compares only Match3Level and SavedCoins, so saves that differ in
			// anything else still count as equal.
			if (cc.behaviour.GetAutoMergeBehaviour() == AutoMergeBehaviour.Enabled
			    && IsSavesMainDataMatch(cc.localState, serverSave.data.state))	//прогрессы локальный и серверный равны
			{
				Debug.LogFormat("IsSavesMainDataMatch = {0}, slevel = {1}, llevel = {2} "
					, IsSavesMainDataMatch(cc.localState, serverSave.data.state)
					, serverSave.data.state.progressData.Match3Level
					, cc.localState.progressData.Match3Level);
				
				OnConflictResolved(cc, ResolveResult.KeepLocalSaves);
				return;
			}
			
			ShowResolvePopup(cc);
		});
	}
	
	/// <summary>
	/// The two sync values are not compared with each other; a non-empty local value plus a
	/// matching device id is enough.
	/// </summary>
	private bool IsSyncDataMatch(SaveUserData localSaves, SaveUserData serverSaves)
	{
		var lSvaledSyncData = localSaves.progressData.syncValue;
		var sSvaledSyncData = serverSaves.progressData.syncValue;
	
		var currDid = AppUtils.GetDeviceId();
		var sSvadesDIdData = serverSaves.progressData.did;
	
		return 	   string.IsNullOrEmpty(lSvaledSyncData) == false 
		           && 	   currDid.Equals(sSvadesDIdData);

	}
	
	/// <summary>
	/// Account cases go to their own handler, and the rest of this method applies a save-case
	/// result.
	/// </summary>
	private void OnConflictResolved(ConflictCase cc, ResolveResult result)
	{
		if (cc is AccountsConflictCase		acc)
			OnAccountConflictResolved(acc, result);
		else
		{
			CurrentResolveStatus = ResolveStatus.Resolved;

			//время последней попытки сохранения обновляется только если была удачная попытка сохранения ( статус = ок )
			if (cc.serverSave.Status == GameServerResponseStatus.Ok)
				cc.account.SaveDate = cc.serverSave.data.date == null ? DateTimeUtils.GetCurrentTime().ToString() : cc.serverSave.data.date;
			
			// When keeping local, an existing save gets a fresh sync value before upload; if there
			// is none, new local saves are created instead and nothing is uploaded.
			if (result == ResolveResult.KeepLocalSaves)
			{
				if (cc.localState != null)
				{
					cc.localState.progressData.UpdateSyncValue();

					GameServer.Instance.UploadSavePublic(cc.account, cc.localState);
				}
				else
					cc.localState = GlobalStorageController.Instance.LocalStorage.GetNewLocalSaves();
			
				cc.callback(ResolveResult.KeepLocalSaves);
				return;
			}
			
			//особенности работы с меньшей сейвовой версией сохранений, чем поддерживает клиент, или с отсутствием сохранений на сервере
			if (cc.serverSave.data.state.progressData.MinSupportedVersion 
			    > ResourceManager.GetGeneralSettings().GetBuildNumber())
			{
				// If the server save needs a newer build, nothing is written and the callback is
				// never invoked; only the hard update popup opens.
				ShowHardUpdatePopup(cc);
				return;
			}
			
			// The server save gets a fresh sync value before it replaces the local progress.
			cc.serverSave.data.state.progressData.UpdateSyncValue();
			
			GlobalStorageController.Instance.LocalStorage.SaveUserProgress(cc.serverSave.data.state);
			
			var isSplash = SceneManager.GetActiveScene().name == "SplashScreen";
			
			if (isSplash == false) //в статистике используется различие данных методов, так что нужно оставить
			{
				// The callback is assigned before LoadMainScene so it is already in place when the
				// scene finishes loading, which means it runs only after the reload.
				MonoSingleton<GameController>.Instance.OnMainSceneLoaded = () => cc.callback(ResolveResult.GetServerSaves);
				MonoSingleton<SceneLoader>.Instance.LoadMainScene();
				MonoSingleton<GameController>.Instance.SoftReset();
			}
			else
				cc.callback(ResolveResult.GetServerSaves);
		}
	}

	/// <summary>
	/// Same flow for a second account. Keeping local links that account's service with the given
	/// reason, while taking the server save stores it locally and switches to that account. There
	/// is no build version check or sync value refresh on this path.
	/// </summary>
	private void OnAccountConflictResolved(AccountsConflictCase acc, ResolveResult result)
	{
		CurrentResolveStatus = ResolveStatus.Resolved;

		//время последней попытки сохранения обновляется только если была удачная попытка сохранения
		if (acc.serverSave.Status == GameServerResponseStatus.Ok)
			acc.conflictAccount.SaveDate = acc.serverSave.data.date == null ? DateTimeUtils.GetCurrentTime().ToString() : acc.serverSave.data.date;
		
		if (result == ResolveResult.KeepLocalSaves)
		{
			GameServer.Instance.LinkService(acc.conflictAccount, acc.reason);
			acc.callback(ResolveResult.KeepLocalSaves);
		}
		else
		{
			GlobalStorageController.Instance.LocalStorage.SaveUserProgress(acc.serverSave.data.state);
			GameServer.Instance.ChangeAccount(acc.conflictAccount);
			
			var isSplash = SceneManager.GetActiveScene().name == "SplashScreen";
			
			if (isSplash == false) //в статистике используется различие данных методов, так что нужно оставить
			{
				MonoSingleton<GameController>.Instance.OnMainSceneLoaded = () => acc.callback(ResolveResult.GetServerSaves);
				MonoSingleton<SceneLoader>.Instance.LoadMainScene();
				MonoSingleton<GameController>.Instance.SoftReset();
			}
			else
				acc.callback(ResolveResult.GetServerSaves);
		}
	}
		
	 /// <summary>
	 /// Counts as a match only when both Match3Level and SavedCoins are equal, for example level 12
	 /// and 500 coins on both sides.
	 /// </summary>
	 private bool IsSavesMainDataMatch(SaveUserData localSaves, SaveUserData serverSaves)
	{
		int ServerLevel		= serverSaves.progressData.Match3Level;
		int LocalLevel		= localSaves.progressData.Match3Level;
	
		int ServerXp		= serverSaves.progressData.SavedCoins;
		int LocalXp			= localSaves.progressData.SavedCoins;
		
		bool matchLevels 	= ServerLevel == LocalLevel;
		bool matchXp 		= ServerXp == LocalXp;
	
		return matchLevels && matchXp;
	}
	 
	
	 private void ShowResolvePopup(ConflictCase cc)
	 {
		int serverLevel		= cc.serverSave.data.state.progressData.Match3Level;
		int localLevel		= cc.localState.progressData.Match3Level;
		int serverXp		= cc.serverSave.data.state.progressData.SavedCoins;
		int localXp			= cc.localState.progressData.SavedCoins;

		// OpenWindow runs before the texts are filled, and UISavesResolver records the local
		// progress inside it.
		var savesSelectPopup 							  = MonoSingleton<UIMainController>.Instance.GetWindow<UISavesResolver>("SavesResolverWindow");
		savesSelectPopup.OpenWindow();
		savesSelectPopup.currentCoinsText.text			= localXp.ToString();
		savesSelectPopup.currentLevelText.text			= localLevel.ToString();
		savesSelectPopup.serverCoinsText.text			= serverXp.ToString();
		savesSelectPopup.serverLevelText.text			= serverLevel.ToString();
		savesSelectPopup.serverTimeText.text			= DateTimeUtils.UnixTimeToDateTime(cc.serverSave.data.state.progressData.SaveTime).ToString(CultureInfo.InvariantCulture);
		savesSelectPopup.currentTimeText.text			= DateTimeUtils.UnixTimeToDateTime(cc.localState.progressData.SaveTime).ToString(CultureInfo.InvariantCulture);
		// The popup's true means keep the current local save, and false means take the server
		// save.
		savesSelectPopup.SelectCallBack					= stayCurrentSaves => OnConflictResolved(cc, stayCurrentSaves ? ResolveResult.KeepLocalSaves : ResolveResult.GetServerSaves);


	 }

	/// <summary>
	/// Opens the popup in HardUpdate mode with a callback that does nothing.
	/// </summary>
	private void ShowHardUpdatePopup(ConflictCase cc)
	{
		var popup = MonoSingleton<UIMainController>.Instance.GetWindow<UIUpdatePopup>("UpdatePopup");
		popup.updateType = UIUpdatePopup.UpdateType.HardUpdate;
		popup.OpenPopup(x =>
		{
		}, false);
	}

	

	
}
