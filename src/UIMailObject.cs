using Mails;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The content a mail popup shows for one mail: it keeps the mail and shows its sender's icon.
/// </summary>
public class UIMailObject : MonoBehaviour
{
    public Image senderIcon;

    protected MailInfo m_Origin;

    public virtual void SetOrigin(MailInfo origin)
    {
        m_Origin = origin;
        if (senderIcon != null && !string.IsNullOrEmpty(origin.senderIconPath))
        {
            Sprite sprite = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<Sprite>(origin.senderIconBundle, origin.senderIconPath);
            if (sprite != null)
            {
                senderIcon.sprite = sprite;
            }
        }
    }
}
