/*
 * A Facebook product whose FBKey names its pay page. Store-data products reuse Key, special offers
 * take the offer's mobile store key, and the placeholder key marks the product uninitialized.
 */
using SimpleJSON;

public class FBProduct : IAPProduct
{
	public string FBKey { get; set; }

	public FBProduct(JSONNode jsonClass)
		: base(jsonClass)
	{
		FBKey = Key;
	}

	public FBProduct(ISpecialOfferProduct specialOfferProduct)
		: base(specialOfferProduct)
	{
		FBKey = specialOfferProduct.GetMobileStoreKey();
	}

	public override bool IsProductInitialized()
	{
		if (FBKey == "NOT_USED_ON_THIS_PLATFORM")
		{
			return false;
		}
		return base.IsProductInitialized();
	}
}
