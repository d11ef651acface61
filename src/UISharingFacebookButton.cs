using System;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shares a link on Facebook when clicked: shareLink with the item id and, when given, its
/// parameter as query. The share result goes to callback.
/// </summary>
public class UISharingFacebookButton : MonoBehaviour
{
    public string shareLink;

    public Button button;

    public FacebookDelegate<IShareResult> callback;

    private string m_ItemId;

    private string m_Parameter;

    private void OnEnable()
    {
        button.onClick.AddListener(Share);
    }

    private void OnDisable()
    {
        button.onClick.RemoveListener(Share);
    }

    public void SetCustomLink(string itemId)
    {
        SetCustomLink(itemId, null);
    }

    public void SetCustomLink(string itemId, string parameter)
    {
        m_ItemId = itemId;
        m_Parameter = parameter;
    }

    public void Share()
    {
        string link = shareLink + "?item=" + Uri.EscapeDataString(m_ItemId ?? string.Empty);
        if (!string.IsNullOrEmpty(m_Parameter))
        {
            link += "&value=" + Uri.EscapeDataString(m_Parameter);
        }
        FB.ShareLink(new Uri(link, UriKind.RelativeOrAbsolute), callback: OnShareResult);
    }

    private void OnShareResult(IShareResult result)
    {
        if (callback != null)
        {
            callback(result);
        }
    }
}
