/*
 * Invite sharing window. It sets its picture from an asset bundle sprite and gives the share
 * button a custom link tied to the share item id.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInviteFriendsFBSharingWindow : UIFBSharingWindow
{
	[Header("UIInviteFriendsFBSharingWindow")]
	public Image match3Image;

	public AssetBundleSprite spriteData;


    protected override void SetShareItem()
    {
				match3Image.sprite = spriteData.GetSource();
				base.SetShareItem();
    }

	protected override void SetShareButton()
	{
		m_ShareButton.SetCustomLink(m_ShareItemId);
		base.SetShareButton();
	}
}
