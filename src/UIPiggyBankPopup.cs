/*
 * Piggy bank purchase popup. InitElements sets the progress bar's range and places one marker per
 * buy part. UpdateElements refreshes the description, balance, price, buy button and bar from the
 * active buy part. A purchase goes through a confirmation popup when the bank is not full. An
 * authorized purchase launches staggered coin clones that fly to the HUD coin icon, then refreshes
 * the popup.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIPiggyBankPopup : UISpecialEventPopup
{
	public TMP_Text 	coinsText;
	public TMP_Text 	iapProductInfo;

	public Button		buyButton;
	
	protected PiggyBank.PiggyBankEventItem 	m_PiggyBankEventItem;
	protected PiggyBank.PiggyBankBuyIapEventPart	m_PiggyBankPart;

	private SimpleBezierMatch3FlyAnimation m_FlyObject;

	/// <summary>
	/// Loads the fly prefab from the asset bundle on first use and caches its animation component.
	/// </summary>
	protected SimpleBezierMatch3FlyAnimation FlyObject
	{
		get
		{
			if (m_FlyObject == null)
			{
				m_FlyObject = flyObjectAsset.GetSource().GetComponent<SimpleBezierMatch3FlyAnimation>();
			}
			
			return m_FlyObject;
		}
	}

	public AssetBundleGameObject flyObjectAsset;

	[SerializeField]
	protected PiggyBank.FlyPath m_FlyPath;
	
	[SerializeField]
	protected int m_MaxFlyItemsCount;
	
	[SerializeField]
	protected float m_FlyItemDuration = 1;
	
	[SerializeField]
	protected float m_FlyItemDelayDuration = 0.1f;
	
	[SerializeField]
	protected RectTransform m_Root;
	
	[SerializeField]
	protected UIProgressBarWithCustomParts m_ProgressBar;
	
	public override void InitElements()
	{
		base.InitElements();

		m_PiggyBankEventItem = (PiggyBank.PiggyBankEventItem) m_SpecialEvent;

		// MaxValue must be set before CreatePart, because each marker is placed at its part's
		// MinValue / MaxValue.
		if (m_ProgressBar)
		{
			m_ProgressBar.MaxValue = m_PiggyBankEventItem.MaxBalance;
			m_ProgressBar.MinValue = 0;
			
			for (int i = 0; i < m_PiggyBankEventItem.BuyIapParts.Count; i++)
			{
				var buy_iap_part = m_PiggyBankEventItem.BuyIapParts[i];
				
				m_ProgressBar.CreatePart(i, buy_iap_part.MinValue);
			}
		}
	}

	public override void CloseWindow()
	{
		base.CloseWindow();

		UIGameWindow window_game = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");

		window_game.ShowHUD();
	}

	public override void UpdateElements()
	{
		base.UpdateElements();

		m_PiggyBankPart = m_PiggyBankEventItem.GetActiveBuyIapPart();

		if (descriptionText)
		{
			descriptionText.text = m_PiggyBankEventItem.GetDescription();
		}
		
		if (coinsText) coinsText.text = m_PiggyBankEventItem.Balance.ToString();

		var iap_product = m_PiggyBankPart.IapProduct;

		if (iapProductInfo)
		{
			var price = iap_product.GetPrice();
			
			iapProductInfo.text = $"{price} {iap_product.GetCurrency()}";
		}

		if (buyButton)
		{
			// Buying is enabled when the active part reports it is ready, or when the bank is
			// full.
			buyButton.interactable = m_PiggyBankPart.IsReadyToBuy || m_PiggyBankEventItem.IsFull;
		}
		
		if (m_ProgressBar)
		{
			if (m_ProgressBar is UIProgressBarWithCustomTextures)
			{
				var progress_bar_custom_textures = m_ProgressBar as UIProgressBarWithCustomTextures;

				// Takes the first from-min-to-max part whose threshold the balance has passed and
				// gives its sprite part fillAmount 0, so that sprite is drawn from the bar's
				// bottom. With MinValue 500 and MaxBalance 1000 it matches the part at 0.5. The
				// float equality matches because CreatePart computed the fillAmount with the same
				// division.
				var need_buy_iap_part = m_PiggyBankEventItem.BuyIapParts.Find(x =>
					x is PiggyBank.PiggyBankBuyIapFromMinToMaxEventPart && m_PiggyBankEventItem.Balance > x.MinValue);

				if (need_buy_iap_part != null)
				{
					var fill_amount = (float) need_buy_iap_part.MinValue / (float) m_PiggyBankEventItem.MaxBalance;
					
					var sprite_1_index = progress_bar_custom_textures.SpriteParts.FindIndex(x => x.fillAmount == fill_amount);
				
					if (sprite_1_index != -1)
					{
						var sprite_1 = new ComplexImage.SpritePart
						{
							fillAmount = 0,
							sprite = progress_bar_custom_textures.SpriteParts[sprite_1_index].sprite,
							uvOffset = progress_bar_custom_textures.SpriteParts[sprite_1_index].uvOffset
						};

						progress_bar_custom_textures.SpriteParts[sprite_1_index] = sprite_1;
					}
				}
			}
			
			// The second argument is the amount still missing: MaxBalance 1000 with balance 300
			// passes 700.
			m_ProgressBar.SetData(m_ProgressBar.MaxValue, m_ProgressBar.MaxValue - m_PiggyBankEventItem.Balance, m_ProgressBar.CurrentValue, false, m_PiggyBankEventItem.IsFull);
		}
	}

	public void OnHelperButtonClick()
	{
		UIEventWindow window = MonoSingleton<UIMainController>.Instance.GetWindow<UIEventWindow>("PiggyBankHelperPopup");

		window.OpenPopup();
	}

	public virtual void BuyButtonClick()
	{
		// A bank that is not full asks for confirmation first, while a full one buys at once. In
		// both branches only an Authorized result plays the coin flight and refreshes the popup.
		if (m_PiggyBankEventItem.IsFull == false)
		{
			UIPiggyBankConfirmPopup window = MonoSingleton<UIMainController>.Instance.GetWindow<UIPiggyBankConfirmPopup>("PiggyBankConfirmPopup");

			window.OpenPopup(parameters =>
			{
				if (parameters.CallbackType == PopupCallbackType.Accepted)
				{
					m_PiggyBankPart.BuyIapProduct((iapProduct, result) =>
					{
						if (result == TXN_RESULT.Authorized)
						{
							Collect();
							UpdateElements();
						}
					});
				}
			});
		}
		else
		{
			m_PiggyBankPart.BuyIapProduct((iapProduct, result) =>
			{
				if (result == TXN_RESULT.Authorized)
				{
					Collect();
					UpdateElements();
				}
			});
		}
	}
	
	protected virtual void Collect()
	{
		var currency_controller = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI").currencyController;
		var currency_item = currency_controller.GetCurrencyItem(SoftCurrencyType.Coins);
		
		m_FlyPath.targetPosition = currency_item.currencyImage.transform;
		
		// Each coroutine waits i * m_FlyItemDelayDuration, so with 0.1 s the fourth coin (i = 3)
		// starts at 0.3 s.
		for (int i = 0; i < m_MaxFlyItemsCount; i++)
		{
			StartCoroutine(DoCollectRoutine(i));
		}
	}
	
	protected virtual System.Collections.IEnumerator DoCollectRoutine(int i)
	{
		yield return new WaitForSeconds(i * m_FlyItemDelayDuration);
		
		var fly_item = InstantiateExtension.InstantiateClone(this, FlyObject, m_Root, Sibling.SetAsLastSibling);
		
		fly_item.transform.SetParent(m_Root);
		fly_item.transform.position = m_FlyPath.spawnPostion.position;
		fly_item.transform.localScale = Vector3.one;

		MonoSingleton<AudioManager>.Instance.PlayUISound("coin_add");
		
		// p1 is passed as the curve's middle point. Waiting for the returned duration keeps the
		// clone alive until it lands, and it is destroyed afterwards.
		var fly_duration = fly_item.FlyTo(m_FlyPath.targetPosition.position, m_FlyPath.p1.position, Vector2.one * 1.5f, m_FlyItemDuration);

		yield return new WaitForSeconds(fly_duration);
		
		Destroy(fly_item.gameObject);
	}
}
