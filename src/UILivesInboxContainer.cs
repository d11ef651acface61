/*
 * Container of inbox rows keyed by each request's hash code. It picks the gift or request prefab
 * for each item and links every created row back to this container.
 */
using System.Collections.Generic;
using UnityEngine;

public class UILivesInboxContainer : UIContainer<UIRequestItem, RequestInfo, int>
{
	public UIRequestItem requestItem;
    public UIGiftRequestItem giftItem;

    protected override int GetKey(RequestInfo origin)
	{
		return origin.GetHashCode();
	}
	
	public void UpdateContainer(List<RequestInfo> list)
	{
		Clear();

		foreach (var item in list)
		{
            // The template is switched before each Add. Items whose sender name is "ingameGift"
            // use giftItem, and all others use requestItem.
            if (item.Sender.Name == "ingameGift")
            {
                elementTemplate = giftItem;
            }
            else
            {
                elementTemplate = requestItem;
            }

            Add(item);
		}

		base.UpdateContainer();
	}

	public void ClearContainer()
	{
		Clear();
	}

    protected override UIRequestItem Add(RequestInfo origin)
	{
        UIRequestItem item = base.Add(origin);
		item.InboxContainer = this;

		return item;
	}
}
