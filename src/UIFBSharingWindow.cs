/*
 * A window for sharing through Facebook. Opening it looks up the share item by ShareItemId in the
 * sharing settings, then wires the share button so its result is passed on to m_Callback.
 * ShareItemId must therefore be set before OpenWindow runs.
 */
using UnityEngine;
using Facebook.Unity;
using UnityEngine.UI;


public class UIFBSharingWindow : UIBaseWindow
{
	[SerializeField]
	[Header("UIFBSharingWindow")]
	protected string m_ShareItemId = null;

	[SerializeField]
	protected OpenGraphSharingInfoItem m_ShareItem = null;
	[SerializeField]
	protected UnityFBEvent m_Callback;

	[SerializeField]
	protected UISharingFacebookButton m_ShareButton = null;

	public UnityFBEvent Callback { get { return m_Callback; } }

	public UISharingFacebookButton ShareButton { get { return m_ShareButton; } }

	public string ShareItemId { get { return m_ShareItemId; } set { m_ShareItemId = value; } }

	public override void OpenWindow()
	{
		base.OpenWindow();
		SetShareItem();
		SetShareButton();
	}

	protected virtual void SetShareItem()
	{
		m_ShareItem = MonoSingleton<SharingManager>.Instance.ogSettings.GetItem(m_ShareItemId);
	}

	protected virtual void SetShareButton()
	{
		if(m_ShareButton)
		{
			// The lambda reads m_Callback when the share completes, not when it is wired, and
			// sends the result through EventHelper.SafeCall.
			m_ShareButton.callback = new FacebookDelegate<IShareResult>(result => {
				EventHelper.SafeCall(m_Callback, result);
			});

		}
	}
}
