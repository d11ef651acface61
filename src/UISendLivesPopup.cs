/*
 * Popup for sending lives to Facebook friends. Opening it subscribes to the friends-ready event,
 * fetches the list and shows a wait block. A null reply shows a lost-connection block, and an
 * empty one closes this popup and opens the invite popup. Update recounts the selection. SendLives
 * collects the selected ids, locks those rows during the request, unlocks them in the callback,
 * tracks a successful send and closes.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core;
using UnityEngine;
using UnityEngine.UI;

public class UISendLivesPopup : UIPopupWindow
{
    public UIFriendsContainer FriendsContainer;
    public GameObject SelectAllFlag;
    public Button ButtonObject;
    public UICanvasGroupAlpha _list;
    public UICanvasGroupAlpha _lostConnectionBlock;
    public GameObject _waitBlock;
    public UICanvasGroupAlpha _buttons;

    /// <summary>
    /// Last result of Update. CheckAll reads it to choose between selecting and clearing every row.
    /// </summary>
    private bool AllSelected = true;
    /// <summary>
    /// True while FacebookFriendsReady is attached, so CloseWindow and OnDestroy detach it at most
    /// once between them.
    /// </summary>
    private bool _isSubscridedForFb;
    /// <summary>
    /// Count of checked, loaded rows from the latest Update, reported in the analytics event.
    /// </summary>
    private int _selectedFriendsCount;

    protected override void CreateWindow()
    {
        base.CreateWindow();
        FriendsContainer.Init();
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        FacebookActions.OnFacebookFriendsReady += FacebookFriendsReady;
        _isSubscridedForFb = true;
        _lostConnectionBlock.SetActive(false);
        _waitBlock.SetActive(true);
        _buttons.SetActive(false);
        _list.SetActive(false);
        // The handler is attached before the request, so a reply that arrives during this call is
        // still handled.
        FacebookActions.FacebookGetFriendsList();
    }

    /// <summary>
    /// FacebookFriendsReady calls this for an empty list. It closes this popup and opens the invite
    /// popup without starting an invite.
    /// </summary>
    public void Close()
    {
        CloseWindow();
        UIInvitePopup invitePopup = MonoSingleton<UIMainController>.Instance.GetWindow<UIInvitePopup>("InvitePopup");
        invitePopup.OpenPopup((x) => { }, false);
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        // The removal is skipped when the event has no handlers. The flag stops a second removal
        // after a repeat close or destroy.
        if (FacebookActions.OnFacebookFriendsReady != null && _isSubscridedForFb)
        {
            _isSubscridedForFb = false;
            FacebookActions.OnFacebookFriendsReady -= FacebookFriendsReady;
        }
    }

    void OnDestroy()
    {
        if (FacebookActions.OnFacebookFriendsReady != null && _isSubscridedForFb)
        {
            _isSubscridedForFb = false;
            FacebookActions.OnFacebookFriendsReady -= FacebookFriendsReady;
        }
    }

    public void FacebookFriendsReady(List<FacebookActions.FriendInfo> list)
    {
        _waitBlock.SetActive(false);

        // A null list is treated as a lost connection; an empty list means no friends.
        if (list == null)
        {
            _lostConnectionBlock.SetActive(true);
        }
        else
        {
            if (list.Count == 0)
            {
                Close();
                return;
            }
            _buttons.SetActive(true);
            _list.SetActive(true);
            FriendsContainer.UpdateContainer(list);
        }
    }

    public void SendLives()
    {
        List<string> lst = new List<string>();

        // Only checked rows whose picture has loaded are sent. They stay locked until the reply,
        // so the selection can't change during the request.
        FriendsContainer.Foreach(x =>
            {
                if (x.Active && !x.waitForImage)
                {
                    lst.Add(x.Origin.UserInfo.Id);
                    x.SetInteractable(false);
                }
            });

        // On reply, the rows are unlocked whatever the result. Analytics runs only on success and
        // when an AnalyticsController exists, and the window always closes.
        SimpleMonoSingleton<MessagesManager>.Instance.SendLives(lst, false, succes =>
        {
            FriendsContainer.Foreach(x =>
            {
                if (x.Active && !x.waitForImage)
                {
                    x.SetInteractable(true);
                }
            });

            if (succes &&  MonoSingleton<AnalyticsController>.HasInstance)
            {
                TrackFBLivesData fbLivesData = new TrackFBLivesData
                {
                    currency = new Dictionary<int, int>(MonoSingleton<StorageController>.Instance.Progress.Currency),
                    isDepositor = MonoSingleton<StorageController>.Instance.IAPHistory.IsDepositor(),
                    totalFriendsCount = FacebookActions.GetFacebookFriendsCount(),
                    selectedFriendsCount = _selectedFriendsCount
                };

                MonoSingleton<AnalyticsController>.Instance.TrackSendLives(fbLivesData);
            }

            CloseWindow();
        });

    }

    /// <summary>
    /// Clears every row if all rows were selected at the last Update, and otherwise selects them,
    /// skipping rows still loading a picture.
    /// </summary>
    public void CheckAll()
    {
        foreach (var pair in FriendsContainer.GetAllItems())
        {
            if (!pair.Value.waitForImage)
            {
                pair.Value.Check(!AllSelected);
            }
        }
    }

    /// <summary>
    /// An empty container counts as all selected. For example, three loaded rows with two checked
    /// give a count of 2, no select-all flag and an enabled button.
    /// </summary>
    public void Update()
    {
        bool allSelected = true;
        bool anySelected = false;
        _selectedFriendsCount = 0;
        foreach (var pair in FriendsContainer.GetAllItems())
        {
            if (pair.Value.Active && !pair.Value.waitForImage)
            {
                anySelected = true;
                _selectedFriendsCount += 1;
            }
            else if (allSelected)
            {
                allSelected = false;
            }
        }

        SelectAllFlag.SetActive(allSelected);
        AllSelected = allSelected;
        ButtonObject.interactable = anySelected;
    }
}
