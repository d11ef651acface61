/*
 * Login button handler. It shows the background window behind the Facebook login, hooks that
 * window so it closes when the login result arrives, and then starts Facebook through the scene
 * loader.
 */
using UnityEngine;

public class FacebookLoginButton : MonoBehaviour
{
    void Awake()
    {

    }
    void Start()
    {

    }

    public void FacebookLogin()
    {

        UIFacebookBackGround BackGround = MonoSingleton<UIMainController>.Instance.GetWindow<UIFacebookBackGround>("BackForFb");
        // If the window isn't found, login still starts, just with no background.
        if (BackGround != null)
        {
            BackGround.gameObject.SetActive(true);
            FacebookActions.OnFbLogin += BackGround.CloseFbNativeLoginWindowCallBack;
        }

        MonoSingleton<SceneLoader>.Instance.StartFacebook();
    }

    void OnDestroy()
    {
        UIFacebookBackGround BackGround = MonoSingleton<UIMainController>.Instance.GetWindow<UIFacebookBackGround>("BackForFb");
        // Runs whether or not FacebookLogin ever ran. Removing a handler that was never added
        // leaves the event unchanged.
        FacebookActions.OnFbLogin -= BackGround.CloseFbNativeLoginWindowCallBack;
    }
}
