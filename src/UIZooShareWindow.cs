using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Shares a picture of the zoo. On opening it waits for the frame to draw, calls
/// onCaptureScreenShot (the callers hide what should not be on the picture), saves the screenshot
/// under imagePath in the data folder, calls onShared and closes, bringing the game window's HUD
/// back. onCaptureScreenShot lasts for one share.
/// </summary>
public class UIZooShareWindow : UIBaseWindow
{
    public UnityAction onCaptureScreenShot;

    private string m_Title;
    private string m_Subject;
    private string m_Body;
    private string m_ImagePath;
    private UnityAction m_OnShared;

    private string ScreenshotPath
    {
        get { return Path.Combine(Application.persistentDataPath, m_ImagePath); }
    }

    public void SetData(string title, string subject, string body, string imagePath, UnityAction onShared)
    {
        m_Title = title;
        m_Subject = subject;
        m_Body = body;
        m_ImagePath = imagePath;
        m_OnShared = onShared;
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        StartCoroutine(ShareRoutine());
    }

    private IEnumerator ShareRoutine()
    {
        yield return new WaitUntil(IsWindowCompletelyOpen);
        UnityAction capture = onCaptureScreenShot;
        onCaptureScreenShot = null;
        EventHelper.SafeCall(capture);

        yield return new WaitForEndOfFrame();
        ScreenCapture.CaptureScreenshot(ScreenshotPath);
        Debug.LogFormat("Zoo share \"{0}\" ({1}): {2} {3}", m_Title, m_Subject, m_Body, ScreenshotPath);

        EventHelper.SafeCall(m_OnShared);
        CloseWindow();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        UIGameWindow gameWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>(WindowsID.GameUI);
        gameWindow.ShowHUD();
    }
}
