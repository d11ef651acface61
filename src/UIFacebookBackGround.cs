/*
 * Background window shown behind the Facebook login. Opening it subscribes to the login event,
 * which closes it. After 0.23 seconds it runs the optional open callback.
 */
using UnityEngine;

public class UIFacebookBackGround : UIBaseWindow
{
    public System.Action OpenCallBack;
    public override void OpenWindow()
    {
        base.OpenWindow();
        FacebookActions.OnFbLogin += CloseFbNativeLoginWindowCallBack;
        StartCoroutine(WaitForOpen());
    }

    System.Collections.IEnumerator WaitForOpen()
    {
        yield return new WaitForSeconds(0.23f);
        if (OpenCallBack != null)
            OpenCallBack();

    }

    public void CloseFbNativeLoginWindowCallBack(bool result)
    {
        CloseWindow();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        // Detaching on close keeps handlers from piling up across repeated openings.
        FacebookActions.OnFbLogin -= CloseFbNativeLoginWindowCallBack;
    }
}
