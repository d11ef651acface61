/*
 * Pooled container of UIFriend items keyed by user ID, rebuilt from a list of friend info.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIFriendsContainer : UIContainerWithPool<UIFriend, Friend, string>
{
    protected override string GetKey(Friend origin)
    {
        return origin.UserInfo.Id;
    }

    public void UpdateContainer(List<FacebookActions.FriendInfo> list)
    {
        // All existing items are removed first. Duplicate IDs in the list are skipped, so each
        // friend appears once.
        DestroyAllInstances();

        foreach (var item in list)
        {
            Friend newFriend = new Friend();
            newFriend.UserInfo = item;
            newFriend.Key = item.Id;

            if (!Contains(newFriend))
            {
                Add(newFriend);
            }
        }

        base.UpdateContainer();
    }
    
    /// <summary>
    /// Clearing the sprite keeps a reused item from showing a stale picture. It also lets
    /// UIFriend's focus handler fetch the picture again.
    /// </summary>
    protected override void DestroyInstance(UIFriend uiObject)
    {
        uiObject.iconImage.sprite = null;
        base.DestroyInstance(uiObject);
    }
}
