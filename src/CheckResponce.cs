/*
 * Serializable shape of a server check response: request and gift counts, a timestamp, and
 * payments that each have a status, id, test flag and product items.
 */
using System;

[Serializable]
public class CheckResponce : BaseServerResponce
{
	public CheckData data;

	[Serializable]
	public class PaymentsData
	{
		[Serializable]
		public class PaymentItem
		{
			public string product;
			/// <summary>
			/// The quantity arrives as a string; the typed CheckPaymentsOnServer overload turns it
			/// into a number with Int32.Parse.
			/// </summary>
			public string quantity;
		}

		public string status;
		public string id;
		public bool isNewPayment;
		public int test;
		public PaymentItem[] items;
	}

	[Serializable]
	public class CheckData
	{
		public int requests;
		public int gifts;
		public PaymentsData[] payments;
		public long ts;
	}
}
