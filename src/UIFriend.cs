/*
 * Displays one friend from a Friend origin: the name, a downloaded profile picture and a selection
 * checkbox. Setting the origin starts the picture download. While it runs, the item is dimmed,
 * non-interactive and shows a wait icon, and clicks are ignored. Active holds the selection that
 * the checkbox mirrors. When the app regains focus, a missing picture is requested again after a
 * delay.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;
using UnityEngine.Networking;

public class UIFriend : UIObject<Friend>
{
    public Image iconImage;
    public TMP_Text nameTextElement;
    public GameObject iconCheckbox;

    public CanvasGroup canvasGroup;
    public GameObject waitIcon;

    public bool waitForImage { get; private set; } = false;
    public bool Active = true;

    protected override void OnOriginSet()
    {
        nameTextElement.text = Origin.UserInfo.Name;
        SetInteractable(true);
        StartCoroutine(GetUserImage());
    }

    public void OnButtonClick()
    {
        if (!waitForImage)
        {
            Active = !Active;
            iconCheckbox.SetActive(Active);
        }
    }

    public void Check(bool op)
    {
        Active = op;
        iconCheckbox.SetActive(op);
    }
	
	private IEnumerator GetUserImage()
    {
        waitForImage = true;
        SetInteractable(false);

        var req = UnityWebRequest.Get(Origin.UserInfo.PictureUrl);        
        yield return req.SendWebRequest();

        // Network errors and 403/404 replies unlock the item without a picture. Any other reply is
        // decoded as an image.
        if (req.isNetworkError)
        {
            Debug.LogFormat("Error: {0}", req.error);
            waitForImage = false;
            SetInteractable(true);
        }
        else
        {
            if (req.responseCode == 404 || req.responseCode == 403)
            {
                Debug.LogFormat("Error: {0}", req.responseCode);
                waitForImage = false;
                SetInteractable(true);
                yield break;   
            }

            // LoadImage replaces the texture's size and format with those of the downloaded image,
            // so 128x128 is only the initial size.
            var texture = new Texture2D(128, 128, TextureFormat.DXT1, false);           
            texture.LoadImage(req.downloadHandler.data);
            iconImage.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)); 
            waitForImage = false;

            SetInteractable(true);
        }       
    }

    /// <summary>
    /// Interactable gives full alpha and hides the wait icon. Non-interactable halves alpha to 0.5
    /// and shows the icon.
    /// </summary>
    public void SetInteractable(bool value)
    {
        canvasGroup.interactable = value;
        canvasGroup.alpha = !value ? 0.5f : 1f;
        waitIcon.SetActive(!value);
    }

    /// <summary>
    /// Two seconds after focus returns, if no sprite is set, any running download is stopped. A new
    /// download starts only if the component is enabled.
    /// </summary>
    private void OnApplicationFocus(bool focus)
    {
        InvokeHelper.Invoke(() =>
        {
            if (focus && iconImage.sprite == null)
            {
                StopAllCoroutines();
                if (enabled)
                {
                    StartCoroutine(GetUserImage());
                }
            }
        }, 2f);
    }
}
