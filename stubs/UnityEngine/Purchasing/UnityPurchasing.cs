// Stand-in for Unity IAP (UnityEngine.Purchasing): nothing is paid; only StandardPurchasingModule.TestApprove, called by a test, lets one purchase succeed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
	public enum InitializationFailureReason
	{
		PurchasingUnavailable,
		NoProductsAvailable
	}

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable,
		ExistingPurchasePending,
		ProductUnavailable,
		UserCancelled
	}

	public enum PurchaseProcessingResult
	{
		Complete,
		Pending
	}

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);

		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

		void OnPurchaseFailed(Product i, PurchaseFailureReason p);

		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }

		void InitiatePurchase(Product product);

		void ConfirmPendingPurchase(Product product);
	}

	public interface IStoreExtension
	{
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}

		public Product purchasedProduct { get; private set; }
	}

	/// <summary>
	/// The store module. The store it stands for follows Application.platform (Google Play on Android, the
	/// App Store on iOS and macOS, none elsewhere), which picks the store-specific ids.
	/// </summary>
	public class StandardPurchasingModule : IPurchasingModule
	{
		static StandardPurchasingModule s_Instance;

		static readonly List<KeyValuePair<string, string>> s_Approved = new List<KeyValuePair<string, string>>();

		static int s_TransactionCount;

		public static StandardPurchasingModule Instance()
		{
			if (s_Instance == null)
			{
				s_Instance = new StandardPurchasingModule();
			}
			return s_Instance;
		}

		internal string StoreName
		{
			get
			{
				switch (Application.platform)
				{
					case RuntimePlatform.Android:
						return GooglePlay.Name;
					case RuntimePlatform.IPhonePlayer:
					case RuntimePlatform.OSXPlayer:
						return AppleAppStore.Name;
					default:
						return null;
				}
			}
		}

		/// <summary>
		/// Test-only switch, never called by the game: the next InitiatePurchase of the product with this id
		/// succeeds once (ProcessPurchase gets it with a receipt in Unity's unified form whose Payload is
		/// <paramref name="payload"/>). Each call approves one purchase; without a call every purchase fails.
		/// </summary>
		public static void TestApprove(string productId, string payload = "")
		{
			s_Approved.Add(new KeyValuePair<string, string>(productId, payload ?? string.Empty));
		}

		/// <summary>Takes one approval for the product, if a test gave one: its payload, else null.</summary>
		internal static string TakeApproval(string productId)
		{
			int index = s_Approved.FindIndex(a => a.Key == productId);
			if (index < 0)
			{
				return null;
			}
			string payload = s_Approved[index].Value;
			s_Approved.RemoveAt(index);
			return payload;
		}

		internal static string NextTransactionId() => "test-transaction-" + (++s_TransactionCount);
	}

	public static class UnityPurchasing
	{
		/// <summary>
		/// Answers at once: with no products, OnInitializeFailed(NoProductsAvailable); else OnInitialized with
		/// the configured products, all available, no price (the store is not asked) and no receipt.
		/// </summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			if (builder.m_Products.Count == 0)
			{
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			var controller = new StoreController(listener, builder.m_Products.Select(d => new Product(d, new ProductMetadata(string.Empty, string.Empty, 0m)) { availableToPurchase = true }));
			listener.OnInitialized(controller, controller);
		}

		sealed class StoreController : IStoreController, IExtensionProvider, IAppleExtensions
		{
			readonly IStoreListener m_Listener;

			readonly List<Product> m_Pending = new List<Product>();

			internal StoreController(IStoreListener listener, IEnumerable<Product> products)
			{
				m_Listener = listener;
				this.products = new ProductCollection(products);
			}

			public ProductCollection products { get; private set; }

			/// <summary>
			/// Fails with PurchasingUnavailable (ProductUnavailable for an unknown or unavailable product,
			/// ExistingPurchasePending as Unity does for one still pending) unless a test approved it.
			/// </summary>
			public void InitiatePurchase(Product product)
			{
				if (product == null || products.WithID(product.definition.id) != product || !product.availableToPurchase)
				{
					m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
					return;
				}
				if (m_Pending.Contains(product))
				{
					m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending);
					return;
				}
				string payload = StandardPurchasingModule.TakeApproval(product.definition.id);
				if (payload == null)
				{
					m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable);
					return;
				}
				product.transactionID = StandardPurchasingModule.NextTransactionId();
				product.receipt = "{\"Store\":\"fake\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"" + Escape(payload) + "\"}";
				if (m_Listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Pending)
				{
					m_Pending.Add(product);
				}
			}

			public void ConfirmPendingPurchase(Product product)
			{
				m_Pending.Remove(product);
			}

			public T GetExtension<T>() where T : IStoreExtension
			{
				return this is T extension ? extension : default(T);
			}

			/// <summary>Nothing was ever paid, so there is nothing to restore: the callback hears false.</summary>
			public void RestoreTransactions(Action<bool> callback)
			{
				callback?.Invoke(false);
			}

			static string Escape(string text)
			{
				return text.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t");
			}
		}
	}
}
