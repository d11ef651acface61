/*
 * List row for one lives request. It shows the sender's name, plus an arrow and label chosen by
 * whether the request is a gift, and loads the sender's picture in a coroutine. Clicks are passed
 * back to the request itself. SetInteractable dims the row and shows a wait icon while it is busy.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using TMPro;
using System.Collections;

public class UIRequestItem : UIObject<RequestInfo>
{
	public Image iconImage;
    public TMP_Text OperationTextElement;
    public TMP_Text NameTextElement;
    public Image arrowIconImage;

	public CanvasGroup canvasGroup;
	public GameObject waitIcon;

	private const float NOT_INTERACTABLE_ALPHA = 0.5f;

	public UILivesInboxContainer InboxContainer
	{
		get; 
		set;
	}

    protected override void OnOriginSet()
    {
        NameTextElement.text = Origin.Sender.Name;

		if (Origin.Type == RequestInfo.RequestType.Gift)
        {
            // An x scale of 1 for gifts and -1 otherwise flips the arrow horizontally; y is
            // doubled in both cases.
            arrowIconImage.rectTransform.localScale = new Vector3(1, 2, 1);
            OperationTextElement.text = Language.Get("LivesInbox.ItemAcceptLabel", "Facebook");
        }
        else
        {
            arrowIconImage.rectTransform.localScale = new Vector3(-1, 2, 1);
            OperationTextElement.text = Language.Get("LivesInbox.ItemSendLabel", "Facebook");
        }

        // Started on every origin set, so a reused row loads the new sender's picture.
        StartCoroutine(GetUserImage());
    }

    public virtual void OnButtonClick()
    {
		Origin.OnItemClick(this);
    }

    private IEnumerator GetUserImage()
    {
        UnityWebRequest req = UnityWebRequest.Get(Origin.Sender.PictureUrl);

        yield return req.SendWebRequest();
        // On a network error, 404 or 403, the icon keeps its current sprite; other response codes
        // go on to decode the body.
        if (req.isNetworkError)
        {
            Debug.LogFormat("Error: {0}", req.error);
        }
        else 
        {
            if (req.responseCode == 404 || req.responseCode == 403)
            {
                Debug.LogFormat("Error: {0}", req.responseCode);
                yield break;
            }

            // LoadImage replaces the texture's size and format with those of the downloaded image,
            // so 128x128 DXT1 is only a starting value. The sprite covers the whole loaded texture
            // and is pivoted at its centre.
            Texture2D texture = new Texture2D(128, 128, TextureFormat.DXT1, false);
            texture.LoadImage(req.downloadHandler.data);
            iconImage.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
    }

	public void SetInteractable(bool value)
	{
		canvasGroup.interactable = value;
		// A busy row drops to half opacity and can't be clicked.
		canvasGroup.alpha = value? 1.0f : NOT_INTERACTABLE_ALPHA;
		waitIcon.SetActive(!value);
	}
}
