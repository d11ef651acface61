/*
 * Popup that shows a chapter's reward, lets the player share it or continue, and grants the reward
 * when closed. The pack name comes from the chapter id. OpenWindow displays the first product's
 * chapter image and count. CloseWindow uses that product, sends analytics and reports Accepted to
 * the caller.
 */
using System;
using Products;
using UnityEngine;
using Facebook.Unity;
using TMPro;
using UnityEngine.UI;

public class UIChapterCompletedRewardPopup : UIPopupWindow
{
	public string chapter;

	private ProductsPack giftsPack;

	public TMP_Text cost;

	public Image contentImage;

	public GameObject buttonsBlock;

	public GameObject shareButtonsBlock;

	public UISharingFacebookButton shareButton;

	private Product gift;

	private bool isSharing;

	public string PackName
	{
		get
		{
			// For example, chapter "Ch2" gives the pack name "Ch2Reward".
			return $"{chapter}Reward";
		}
	}

	public ProductsPack GiftsPack
	{
		get
		{
			// Loaded on first access and cached; nothing here clears it, so a later change to
			// chapter does not reload it.
			if (giftsPack == null)
			{
				giftsPack = MonoSingleton<GameController>.Instance.ProductPackStorage.GetPack<ProductsPack>(PackName);
			}
			return giftsPack;
		}
	}

	public override void OpenWindow()
	{
		base.OpenWindow();
		gift = GiftsPack.Products[0];
		// The product's UI must be a UIChapterRewardProduct for this cast to yield an image.
		contentImage.sprite = (gift.Source.GetUI() as UIChapterRewardProduct).ChapterImage;
		cost.text = gift.Count.ToString();
		// Starting at true makes the first SwitchButtonsPanel show the share block, if sharing is
		// enabled. The share button callback then flips the view to the normal buttons.
		isSharing = true;
		SwitchButtonsPanel();
		SetShareButton();
	}

	private void SetShareButton()
	{
		if (shareButton)
		{
			shareButton.SetCustomLink("Location", chapter);
			shareButton.callback = delegate
			{
				SwitchButtonsPanel();
			};
		}
	}

	public void SwitchButtonsPanel()
	{
		GameSettings gameSettings = MonoSingleton<GameController>.Instance.GameSettings;
		if (gameSettings.sharingSettings.enableZooShare)
		{
			buttonsBlock.SetActive(!isSharing);
			shareButtonsBlock.SetActive(isSharing);
			isSharing = !isSharing;
		}
		else
		{
			buttonsBlock.SetActive(true);
			shareButtonsBlock.SetActive(false);
		}
	}

	public override void CloseWindow()
	{
		gift.Use();
		gift.Track(8);
		TrackCoinsData trackCoinsData= new TrackCoinsData("complete_chapter", "location");
		MonoSingleton<AnalyticsController>.Instance.TrackCoinsReceived(gift.Count, trackCoinsData);
		// Accepted is reported before base.CloseWindow; ChapterRewardNode finishes from the
		// callback it passed to OpenPopup.
		_callback(new PopupCallbackParameters
		{
			CallbackType = PopupCallbackType.Accepted
		});
		base.CloseWindow();
	}
}
