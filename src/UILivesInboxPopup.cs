/*
 * Lists incoming lives requests and gifts and processes them one at a time or all at once. Opening
 * shows a wait block, hooks OnGotRequests into MessagesManager and starts fetching; without a
 * Facebook login it fills at once from the RequestsManager list. OnGotRequests combines fetched
 * and local requests, wires each item's click to ItemClicked, and updates the container and the
 * hearts badge. Processed rows are removed, and the popup closes when none remain. A failed fetch
 * leaves gotRequestsError set, so a delayed retry restarts the receiver.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Products;

public class UILivesInboxPopup : UIPopupWindow
{
	public UILivesInboxContainer RequestsContainer;
	public List<RequestInfo> Requests;
	
	[SerializeField]
	private UICanvasGroupAlpha _requestsBlock;
	[SerializeField]
	private GameObject _lostConnectionBlock;
	[SerializeField]
	private GameObject _waitBlock;
	[SerializeField]
	private UICanvasGroupAlpha _button;

	private UINotificationsPanel notificationsPanel;

	private bool gotRequestsError;

	public void OpenPopupCustom(List<RequestInfo> list)
	{
		Requests = list;

        OpenPopup(x =>
        {
        });
    }

    protected override void CreateWindow() 
	{
		base.CreateWindow();
	}

	public override void OpenWindow()
	{
		base.OpenWindow();

        notificationsPanel = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI").notificationsPanel;

        _lostConnectionBlock.SetActive(false);
		_requestsBlock.SetActive(false);
		_button.SetActive(false);

		// Stays true until a reply arrives, so a focus-triggered retry before the first answer
		// restarts the receiver.
		gotRequestsError = true;

		SimpleMonoSingleton<MessagesManager>.Instance.OnRequestsReady = OnGotRequests;
		SimpleMonoSingleton<MessagesManager>.Instance.StartMessagesReceiver();

		_waitBlock.SetActive(true);
		if (!FacebookActions.IsFacebookLoggedIn())
		{
			OnGotRequests(false, MonoSingleton<RequestsManager>.Instance.requests);
		}
	}

	public override void CloseWindow()
	{
		base.CloseWindow();
		
		// Detaching the handler keeps late replies from refreshing a closed popup.
		SimpleMonoSingleton<MessagesManager>.Instance.OnRequestsReady = null;
	}	
	
	private void OnGotRequests(bool error, List<RequestInfo> requests)
	{
		_waitBlock.SetActive(false);
		_requestsBlock.SetActive(true);
		_button.SetActive(true);

		gotRequestsError = error;

		// On error, the lost-connection block is shown and a retry is scheduled in 10 seconds. The
		// passed list is still displayed.
		if (error)
		{
			_lostConnectionBlock.SetActive(true);

            this.RepeatRequest(10);
		} else {
			_lostConnectionBlock.SetActive(false);
		}

		Requests = new List<RequestInfo>(requests);

		// Local requests are appended only when logged in. Without a login they already arrive as
		// the requests argument from OpenWindow, so they are not listed twice.
		if (FacebookActions.IsFacebookLoggedIn())
        {
            Requests.AddRange(MonoSingleton<RequestsManager>.Instance.requests);
        }

		Requests.ForEach(x => x.OnItemClick = this.ItemClicked);

		RequestsContainer.UpdateContainer(Requests);
        notificationsPanel.UpdateHeartsNotifications(Requests.Count);
    }

	private void ItemClicked(UIRequestItem info) 
	{
        // There are three cases. Gift rows from in-game packs use a stored product. A Gift request
        // is accepted for one heart unless hearts are at the limit, in which case the lives-full
        // popup opens. Any other request type sends lives back and closes the request on the
        // server.
        if (!(info is UIGiftRequestItem))
        {
            if (info.Origin.Type == RequestInfo.RequestType.Gift)
            {
                if (!MonoSingleton<GameController>.Instance.IsHeartsLimitReached())
                {
                    // The row is disabled while the server call runs and re-enabled on either
                    // outcome, so it cannot be accepted twice in the meantime.
                    info.SetInteractable(false);
                    SimpleMonoSingleton<MessagesManager>.Instance.AcceptGift(info.Origin.Sender.Id, (response, error) =>
                    {
                        if (string.IsNullOrEmpty(error))
                        {
                            Debug.LogWarningFormat("response:{0}", response);
                            MonoSingleton<GameController>.Instance.AddHearts(1);
                            MonoSingleton<BraredexBackofficeAnalyticsController>.Instance.ProductMovements(TableOperationTypes.SelectedHearts, "Lives", (int)GameResourceTypes.Lives, 1, 1, 0, string.Empty, "Facebook", true, string.Empty);
                            this.RequestsContainer.Remove(info);
                        }
                        else
                        {
                            Debug.LogWarningFormat("response:{0}\terror:{1}", response, error);
                        }

                        info.SetInteractable(true);
                    });
                }
                else
                {
                    var heartsFull = MonoSingleton<UIMainController>.Instance.GetWindow<UILivesFullPopup>("LivesFullPopup");
                    heartsFull.OpenPopup(x =>
                    {
                    });
                }
            }
            else
            {
                // On success, analytics are recorded, the request is closed and the row is
                // removed. On failure, the row stays as it is.
                SimpleMonoSingleton<MessagesManager>.Instance.SendLives(new List<string> { info.Origin.Sender.Id }, true, (succes) =>
                {
                    if (succes)
                    {
                        MonoSingleton<BraredexBackofficeAnalyticsController>.Instance.ProductMovements(TableOperationTypes.SelectedHearts, "Lives", (int)GameResourceTypes.Lives, 5, 1, 0, string.Empty, "Facebook", false, string.Empty);
                        TrackFBLivesData trackData = new TrackFBLivesData()
                        {
                            currency = new Dictionary<int, int>(MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.Currency),
                            isDepositor = MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.IAPHistory.IsDepositor(),
                            totalFriendsCount = FacebookActions.GetFacebookFriendsCount(),
                            selectedFriendsCount = 1
                        };
                        MonoSingleton<AnalyticsController>.Instance.TrackSendLives(trackData);
                        CheckForClose();
                        SimpleMonoSingleton<MessagesManager>.Instance.CloseRequest(new List<string> { info.Origin.Sender.Id });
                        this.RequestsContainer.Remove(info);
                    }
                });
            }
        }
        else
        {
            var pack = MonoSingleton<GameController>.Instance.ProductPackStorage
                .GetPack(info.Origin.Pack);

            if (pack)
            {
                // The Index value selects the product within the pack. A usable product is
                // applied, and the request is dropped from both the container and RequestsManager.
                var product = pack.GetBaseProducts()[info.Origin.Index];

                if (product != null && product.CanBeUsed())
                {
                    product.Use();
                    product.Track(ConstantTrackData.AgreeToGetGift);
                    this.RequestsContainer.Remove(info);
                    MonoSingleton<RequestsManager>.Instance.RemoveRequest(info.Origin);
                }
            }
        }

        // Closes the popup and zeroes the hearts badge once no rows remain.
        CheckForClose();
       
    }

	private void CheckForClose()
	{
		if (RequestsContainer.GetAllItems().Count <= 0)
		{
            var window = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
            window.notificationsPanel.UpdateHeartsNotifications(0);
            CloseWindow();
		}
	}

	public void ProcessAll()
	{
		// The rows are copied to an array first because ItemClicked removes rows from the
		// container during the loop.
		var all = RequestsContainer.GetAllItems().Values;

		UIRequestItem[] temp = new UIRequestItem[all.Count];
		all.CopyTo(temp, 0);

		for (int i = 0; i < temp.Length; i++)
		{
			ItemClicked(temp[i]);
		}

	}

    public void Process()
    {
        this.ProcessAll();
    }

    /// <summary>
    /// On regaining focus, a retry is scheduled in 2 seconds. RepeatRequest restarts the receiver
    /// only if the last reply was an error and the component is enabled.
    /// </summary>
    private void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            this.RepeatRequest(2f);
        }
    }

    private void RepeatRequest(float delay)
    {
        InvokeHelper.Invoke(() =>
        {
            if (gotRequestsError)
            {
                StopAllCoroutines();
                if (enabled)
                {
                    SimpleMonoSingleton<MessagesManager>.Instance.StartMessagesReceiver();
                }
            }
        }, delay);
    }
}
