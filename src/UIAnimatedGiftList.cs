/*
 * Replaces the boxes of any earlier Init with one box per product, and a click opens all boxes at
 * once, telling callback only after the last opening has ended.
 */
using System.Collections;
using System.Collections.Generic;
using Products;

/// <summary>
/// Several gift boxes opened together: Init puts one clone of giftTemplate per product, and a
/// click opens them all, then tells callback.
/// </summary>
public class UIAnimatedGiftList : UIAnimatedProduct
{
    public UIAnimatedProduct giftTemplate;

    public List<UIAnimatedProduct> Gifts = new List<UIAnimatedProduct>();

    public void Init(IEnumerable<Product> products)
    {
        // Removes the boxes of an earlier Init so repeated calls do not pile up clones; entries
        // already destroyed are skipped.
        for (int i = 0; i < Gifts.Count; i++)
        {
            if (Gifts[i])
            {
                Destroy(Gifts[i].gameObject);
            }
        }
        Gifts.Clear();

        giftTemplate.gameObject.SetActive(false);
        foreach (Product product in products)
        {
            UIAnimatedProduct gift = this.InstantiateClone(giftTemplate, Sibling.SetAsLastSibling);
            gift.Origin = product;
            gift.Spawn();
            Gifts.Add(gift);
        }
    }

    public override void OnGiftClick()
    {
        StartCoroutine(OpenGifts());
    }

    private IEnumerator OpenGifts()
    {
        var openings = new List<UnityEngine.Coroutine>();
        foreach (UIAnimatedProduct gift in Gifts)
        {
            // All openings start before any is awaited, so they run side by side: three boxes with
            // openDuration 0.5 finish after about 0.5 seconds, not 1.5.
            openings.Add(gift.StartCoroutine(gift.OpenGift()));
        }
        foreach (UnityEngine.Coroutine opening in openings)
        {
            yield return opening;
        }
        EventHelper.SafeCall<UIAnimatedProduct>(callback, this);
    }
}
