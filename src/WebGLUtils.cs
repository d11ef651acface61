#if UNITY_WEBGL && !UNITY_EDITOR
using System.Runtime.InteropServices;
#endif

/// <summary>
/// Browser calls of the WebGL build; on other platforms they do nothing.
/// </summary>
public static class WebGLUtils
{
#if UNITY_WEBGL && !UNITY_EDITOR
    [DllImport("__Internal")]
    private static extern void FocusCanvas();
#endif

    /// <summary>
    /// Gives the game canvas the keyboard focus in the browser.
    /// </summary>
    public static void AppFocus()
    {
#if UNITY_WEBGL && !UNITY_EDITOR
        FocusCanvas();
#endif
    }
}
