/*
 * Popup for asking Facebook friends for lives. Opening it subscribes to the friends-ready event,
 * requests the list and shows a wait block. The handler then shows the list, shows a
 * lost-connection block for a null list, or hands over to the invite popup for an empty one.
 * Update recounts the selection to drive the select-all flag, the ask button and the count sent to
 * analytics. AskLives collects the selected ids, locks those rows during the request, unlocks them
 * in the callback, tracks a success and closes.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core;
using UnityEngine;
using UnityEngine.UI;

public class UIAskLivesPopup : UIPopupWindow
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
    /// FacebookFriendsReady calls this for an empty list. After closing, it opens the invite popup
    /// and starts an invite straight away.
    /// </summary>
    public void Close()
    {
        CloseWindow();
        UIInvitePopup invitePopup = MonoSingleton<UIMainController>.Instance.GetWindow<UIInvitePopup>("InvitePopup");
        invitePopup.OpenPopup((x) => { }, false);
        invitePopup.Invite();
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

        // A null list is treated as a lost connection. An empty list means no friends, and the
        // player is sent to the invite popup instead.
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

    public void AskLives()
    {
        List<string> lst = new List<string>();

        // Only rows that are checked and whose picture has loaded are sent. They stay
        // non-interactable until the reply, so they can't be toggled during the request.
        FriendsContainer.Foreach(x =>
            {
                if (x.Active && !x.waitForImage)
                {
                    lst.Add(x.Origin.UserInfo.Id);
                    x.SetInteractable(false);
                }
            });

        // On reply, the same filter makes the rows interactable again. Analytics runs only on
        // success and when an AnalyticsController exists, and the window closes either way.
        SimpleMonoSingleton<MessagesManager>.Instance.AskLives(lst, succes =>
            {
                FriendsContainer.Foreach(x =>
                    {
                        if (x.Active && !x.waitForImage)
                        {
                            x.SetInteractable(true);
                        }
                    });

                if (succes && MonoSingleton<AnalyticsController>.HasInstance)
                {
                    TrackFBLivesData fbLivesData = new TrackFBLivesData
                    {
                        currency = new Dictionary<int, int>(MonoSingleton<StorageController>.Instance.Progress.Currency),
                        isDepositor = MonoSingleton<StorageController>.Instance.IAPHistory.IsDepositor(),
                        totalFriendsCount = FacebookActions.GetFacebookFriendsCount(),
                        selectedFriendsCount = _selectedFriendsCount
                    };

                    MonoSingleton<AnalyticsController>.Instance.TrackAskLives(MonoSingleton<GameController>.Instance.GetHearts(), fbLivesData);
                }

                CloseWindow();
            });
    }

    /// <summary>
    /// Clears every row if all rows were selected at the last Update, and otherwise selects them.
    /// Rows still waiting for a picture are left alone.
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
    /// allSelected stays true only if every row is checked and loaded, so an empty container counts
    /// as all selected. anySelected enables the button. For example, rows checked, checked,
    /// unchecked give a count of 2, allSelected false and the button enabled.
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
