/*
 * Popup for inviting Facebook friends. OpenPopup doesn't open the window itself; it asks
 * FacebookActions to start the invite flow. OpenWindow subscribes to the invitable-friends event
 * and fetches the list. A null or empty reply triggers a permission check, which either adds the
 * handler again once or, with permission, shows the no-friends state. InviteFriends sends the
 * selected ids, dims and locks the list until the reply, and on success unchecks the sent rows and
 * tracks the invite.
 */
using System.Collections.Generic;
using Assets.Scripts.Core;
using UnityEngine;
using UnityEngine.UI;

public class UIInviteFriendsPopUp : UIPopupWindow
{
    public UIFriendsContainer FriendsContainer;
    public GameObject SelectAllFlag;
    public Button ButtonObject;
    public UICanvasGroupAlpha NoFriendsLabel;
    public UICanvasGroupAlpha _list;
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
    /// Limits the add after a denied permission check to once per opening. OpenWindow resets it to
    /// 0.
    /// </summary>
    private int _permissionRequestsCounter;
    /// <summary>
    /// Count of checked, loaded rows from the latest Update, sent with the invite event.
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
        _permissionRequestsCounter = 0;
        NoFriendsLabel.SetActive(false);
        _waitBlock.SetActive(true);
        _list.SetActive(false);
        _buttons.SetActive(false);

        FacebookActions.OnFacebookInvitableFriendsReady += FacebookFriendsReady;
        _isSubscridedForFb = true;
        FacebookActions.FacebookGetInvitableFriends();
    }


    public override void OpenPopup(System.Action<PopupCallbackParameters> callback, bool queue = false)
    {
        // Only stores the callback; opening the window is left to TryOpenInviteFriends.
        _callback = callback;
        FacebookActions.TryOpenInviteFriends();
    }


    public override void CloseWindow()
    {
        base.CloseWindow();
        if (FacebookActions.OnFacebookInvitableFriendsReady != null && _isSubscridedForFb)
        {
            _isSubscridedForFb = false;
            FacebookActions.OnFacebookInvitableFriendsReady -= FacebookFriendsReady;
        }
    }

    public void Close()
    {
        CloseWindow();
    }

    void OnDestroy()
    {
        if (FacebookActions.OnFacebookInvitableFriendsReady != null && _isSubscridedForFb)
        {
            _isSubscridedForFb = false;
            FacebookActions.OnFacebookInvitableFriendsReady -= FacebookFriendsReady;
        }
    }

    public void FacebookFriendsReady(List<FacebookActions.FriendInfo> list)
    {
        // Null and empty are handled the same way: both lead to a permission check instead of
        // showing the list.
        if (list == null || list.Count == 0)
        {
            FacebookActions.CheckPermissions((canUseFriends) =>
            {
                _waitBlock.SetActive(false);
                // The wait block is already hidden here. On the first denial the handler is added
                // to the event again and marked as subscribed. Later denials in the same opening
                // just return.
                if (!canUseFriends)
                {
                    if (_permissionRequestsCounter > 0)
                    {
                        return;
                    }
                    _permissionRequestsCounter += 1;
                    FacebookActions.OnFacebookInvitableFriendsReady += FacebookFriendsReady;
                    _isSubscridedForFb = true;
                }
                else
                {
                    // Permission is granted but nothing came back, so the no-friends state is
                    // shown.
                    NoFriendsAction();
                }
            });
            return;
        }
        _waitBlock.SetActive(false);
        _list.SetActive(true);
        _buttons.SetActive(true);
        FriendsContainer.UpdateContainer(list);
    }

    public void InviteFriends()
    {
        List<string> lst = new List<string>();

        // Collects the ids of checked, loaded rows. Unlike the lives popups, rows keep their own
        // state, and the whole list is dimmed and locked instead.
        FriendsContainer.Foreach((x) =>
        {
            if (x.Active && !x.waitForImage)
            {
                lst.Add(x.Origin.UserInfo.Id);
            }
        });

        _waitBlock.SetActive(true);
        _buttons.SetActive(false);
        _list.SetInteractable(false);
        _list.canvasGroup.alpha = 0.5f;

        // The reply restores the list in every case. Only a result that is not cancelled and has
        // no error unchecks the sent rows and sends analytics.
        FacebookActions.InviteFriends(lst, (result) =>
        {
            _waitBlock.SetActive(false);
            _buttons.SetActive(true);
            _list.SetInteractable(true);
            _list.canvasGroup.alpha = 1f;
            if (!result.Cancelled && string.IsNullOrEmpty(result.Error))
            {
                FriendsContainer.Foreach((x) =>
                    {
                        if (x.Active && !x.waitForImage)
                        {
                            x.Check(false);
                        }
                    });

                // selectedFriendsCount comes from the last Update, and the currency dictionary is
                // copied into the event.
                TrackInviteData inviteData = new TrackInviteData
                {
                    selectedFriendsCount = _selectedFriendsCount,
                    levelId = MonoSingleton<GameController>.Instance.GetMatch3Level(string.Empty, Match3Engine.Match3Type.Default),
                    livesBalance = MonoSingleton<GameController>.Instance.GetHearts(),
                    isDepositor = MonoSingleton<StorageController>.Instance.IAPHistory.IsDepositor(),
                    currency = new Dictionary<int, int>(MonoSingleton<StorageController>.Instance.Progress.Currency),
                    triggeredBy = "user",
                    screenSource = "default"
                };

                MonoSingleton<AnalyticsController>.Instance.TrackInviteFriends(inviteData);
            }
        }
       );
    }

    /// <summary>
    /// Rows still waiting for a picture are left unchanged.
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
    /// Hides the invite button and the select-all flag and shows the no-friends label.
    /// </summary>
    private void NoFriendsAction()
    {
        NoFriendsLabel.SetActive(true);
        ButtonObject.gameObject.SetActive(false);
        SelectAllFlag.SetActive(false);
    }

    /// <summary>
    /// An empty container counts as all selected, and the button needs at least one checked, loaded
    /// row.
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
