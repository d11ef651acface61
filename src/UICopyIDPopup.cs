/*
 * Shows the current server ID in a localized message whose {0} placeholder receives the ID. It
 * closes itself after timeToClose seconds through a coroutine started on open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class UICopyIDPopup : UIPopupWindow
{
    public float timeToClose;
    public TMP_Text text;

    public override void OpenWindow()
    {
        base.OpenWindow();
        text.text = string.Format(Language.Get("GetFacebookId","Facebook"), GameServer.Instance.GetActualId);
        StartCoroutine(CloseWindowInTime());
    }

    public IEnumerator CloseWindowInTime()
    {
        yield return new WaitForSeconds(timeToClose);
        CloseWindow();
    }
}
