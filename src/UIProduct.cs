/*
 * A store product tile that picks its icon by matching sprite names against the product key and
 * looks up a bank special offer for that key. When an offer exists, the discount widget replaces
 * the price text and a click buys the offer's product. Otherwise the base click handling runs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIProduct : UIProductBase
{
    public Image iconImage;
    public Sprite[] icons;
    [SerializeField]
    private UIProductDiscount _productDiscount;
    private StoreSpecialOffer _storeSpecialOffer;

    protected override void OnOriginSet()
    {
        // With no matching sprite name, FirstOrDefault gives null and the image is left without a
        // sprite.
        iconImage.sprite = icons.FirstOrDefault(s => s.name == Origin.Key);
        iconImage.SetNativeSize();

        base.OnOriginSet();

        // The offer is cached here so OnButtonClick can route the purchase to the offer's product.
        _storeSpecialOffer = MonoSingleton<GameController>.Instance.SpecialOffers.GetBankSpecialOffer(Origin.Key);
        UpdateDiscount();
    }

    public override void OnButtonClick()
    {
        if (_storeSpecialOffer != null)
        {
            IAPProduct product = MonoSingleton<IapController>.Instance.ProductsStorage.GetItemByProductKey(_storeSpecialOffer.GetProductKey());
            MonoSingleton<IapController>.Instance.BuyProductID(product);
        }
        else
        {
            base.OnButtonClick();
        }
    }

    private void UpdateDiscount()
    {
        StoreSpecialOffer shopSpecialOffer = MonoSingleton<GameController>.Instance.SpecialOffers.GetBankSpecialOffer(Origin.Key);
        if (shopSpecialOffer != null)
        {
            // The discount widget is optional; the price text is still hidden whenever an offer
            // exists.
            if (_productDiscount != null)
            {
                _productDiscount.gameObject.SetActive(true);
                _productDiscount.SetDiscount(shopSpecialOffer);
            }

            priceTextElement.gameObject.SetActive(false);
        }
        else
        {
            if (_productDiscount != null)
            {
                _productDiscount.gameObject.SetActive(false);
            }

            priceTextElement.gameObject.SetActive(true);
        }
    }
}
