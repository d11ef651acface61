/*
 * FBPayment holds one Facebook payment id and its status. FbPayments opens the canvas pay dialog
 * for a product page and, when the raw result's response status is "completed", grants every
 * reward at once and reports the USD price to the server.
 */
using Facebook.Unity;
using SimpleJSON;
using UnityEngine;

public class FBPayment
{
	public string Id { get; private set; }
	public FBPaymentStatus Status { get; set; }

	public FBPayment(string id)
	{
		Id = id;
	}
}

public static class FbPayments
{
	public static void BuyProduct(ProductItem data)
	{
		string url = ConstantsNetwork.GetBaseURL() + "opengraph/" + data.LocalProductData.ProductKey + ".html";
		Debug.Log(url);
		FB.Canvas.Pay(url, "purchaseitem", 1, null, null, null, null, null, delegate (IPayResult result)
		{
			if (!result.Cancelled && result.Error == null)
			{
				bool success = false;
				JSONNode o = JSONNode.Parse(result.RawResult);
				JSONClass response = o["response"].AsObject;
				// Any status other than exactly "completed" returns without granting anything.
				if (string.Compare(response["status"], "completed") == 0)
				{
					success = true;
				}

				if (!success)
				{
					return;
				}

				data.LocalProductData.RewardsList.ReceiveAllRewards();

				float price = data.LocalProductData.Price;
				MonoSingleton<Assets.Scripts.Server.Server>.Instance.SaveMoney(data.LocalProductData.ProductKey, data.LocalProductData.Price, "USD", price.ToString());
			}
		});
	}
}
