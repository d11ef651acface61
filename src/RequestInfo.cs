using System;
using UnityEngine;

/// <summary>
/// One entry of the lives inbox: a life a friend sent (Gift), a friend asking for one (Request),
/// or a gift the game itself left, which names a product of a products pack.
/// </summary>
[Serializable]
public class RequestInfo
{
    public enum RequestType
    {
        Request,
        Gift
    }

    /// <summary>
    /// Sender name that marks a gift of the game itself.
    /// </summary>
    public const string INGAME_GIFT_SENDER = "ingameGift";

    [SerializeField] private RequestType type;
    [SerializeField] private FacebookActions.FriendInfo sender;
    [SerializeField] private string pack;
    [SerializeField] private int index;

    /// <summary>
    /// Where a click on the entry's row goes; set by the inbox that shows it.
    /// </summary>
    [NonSerialized] public Action<UIRequestItem> OnItemClick;

    public RequestInfo(RequestType type, FacebookActions.FriendInfo sender)
    {
        this.type = type;
        this.sender = sender;
        pack = string.Empty;
    }

    /// <summary>
    /// A gift of the game: the product at index of the pack named pack.
    /// </summary>
    public RequestInfo(string pack, int index)
    {
        type = RequestType.Gift;
        sender = new FacebookActions.FriendInfo(string.Empty, INGAME_GIFT_SENDER, string.Empty);
        this.pack = pack;
        this.index = index;
    }

    public RequestType Type { get { return type; } }

    public FacebookActions.FriendInfo Sender { get { return sender; } }

    public string Pack { get { return pack; } }

    public int Index { get { return index; } }
}
