/*
 * Shows one mail by instantiating the prefab of the MailInfo in origin under window_base and
 * handing that instance the mail. Closing destroys the instance.
 */
using Mails;
using UnityEngine;

public class UIMailPopup : UIPopupWindow
{
    public MailInfo origin;
    public Transform window_base;

    private UIMailObject source;

    public override void OpenWindow()
    {
        base.OpenWindow();
        // origin must be set before opening, and each open creates a fresh instance.
        source = Instantiate(origin.GetPrefab(), window_base, false);
        source.SetOrigin(origin);
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        Destroy(source.gameObject);
        
    }
}
