/*
 * Shows a native two-button dialog and hands the chosen button back as an int.
 * MainNativeController.ShowDialog wraps the caller's Action<int> in an AndroidResultCallback proxy
 * and passes it to the Java showDialog method. The Java side then calls onFirstButtonClick or
 * onSecondButtonClick, which become 1 or 0. IOSResultCallback is a separate route: Create hosts it
 * on a new GameObject, and OnDialogCallback receives the button index as a string.
 */
using System;
using UnityEngine;

namespace MainNative
{
    public class AndroidResultCallback : AndroidJavaProxy
    {
        private Action<int> onGetResult;

        public AndroidResultCallback(Action<int> onGetResult) : base("com.braredex.suncity.mainnative.IShowNativeWindowCallback")
        {
            this.onGetResult = onGetResult;
        }

        public void onFirstButtonClick()
        {
            if (onGetResult != null)
                onGetResult(1);
        }

        public void onSecondButtonClick()
        {
            if (onGetResult != null)
                onGetResult(0);
        }
    }

    public class IOSResultCallback : MonoBehaviour
    {
        private Action<int> onGetResult;

        public static void Create(Action<int> onGetResult)
        {
            // Create returns nothing, so the object lives until OnDialogCallback destroys it after
            // delivering one result.
            var go = new GameObject {name = "IOSResultCallback"};
            var iosCallback = go.AddComponent<IOSResultCallback>();

            iosCallback.onGetResult = onGetResult;
        }

        public void OnDialogCallback(string buttonIndex)
        {
            // Convert.ToInt16 throws on a non-numeric string, which skips both the callback and
            // the Destroy below.
            if (onGetResult != null)
                onGetResult(Convert.ToInt16(buttonIndex));

            Destroy(gameObject);
        }
    }

    public static class MainNativeController
    {
        public static void ShowDialog(string title, string body, string acceptButton, string cancelButton, Action<int> resultCallback)
        {
            var callback = new AndroidResultCallback(resultCallback);
            AndroidJavaObject callerQuestion = new AndroidJavaObject("com.braredex.suncity.mainnative.MainNative");

            // The cancel label comes before the accept label here, so the Java method's parameter
            // order decides which button reports 1.
            callerQuestion.Call("showDialog", title, body, cancelButton, acceptButton, callback);
        }
    }
}
