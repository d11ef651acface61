// Stand-in for Unity IAP's product types (UnityEngine.Purchasing): Product, ProductDefinition, ProductMetadata, ProductType, ProductCollection.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription
	}

	public class ProductDefinition
	{
		internal ProductDefinition(string id, string storeSpecificId, ProductType type)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
			this.type = type;
		}

		public string id { get; private set; }

		public string storeSpecificId { get; private set; }

		public ProductType type { get; private set; }
	}

	/// <summary>The store's description of a product. No store answers here: no price (0, empty strings).</summary>
	public class ProductMetadata
	{
		internal ProductMetadata(string priceString, string currencyCode, decimal localizedPrice)
		{
			localizedPriceString = priceString;
			isoCurrencyCode = currencyCode;
			this.localizedPrice = localizedPrice;
		}

		public string localizedPriceString { get; internal set; }

		public string isoCurrencyCode { get; internal set; }

		public decimal localizedPrice { get; internal set; }
	}

	public class Product
	{
		internal Product(ProductDefinition definition, ProductMetadata metadata)
		{
			this.definition = definition;
			this.metadata = metadata;
		}

		public ProductDefinition definition { get; private set; }

		public ProductMetadata metadata { get; internal set; }

		public bool availableToPurchase { get; internal set; }

		/// <summary>The unified receipt of the last purchase; null until a purchase a test approved.</summary>
		public string receipt { get; internal set; }

		public string transactionID { get; internal set; }
	}

	public class ProductCollection
	{
		readonly Product[] m_Products;

		internal ProductCollection(IEnumerable<Product> products)
		{
			m_Products = products.ToArray();
		}

		public Product[] all => m_Products;

		/// <summary>The product whose (store-independent) id is <paramref name="id"/>, or null.</summary>
		public Product WithID(string id)
		{
			return Array.Find(m_Products, p => p.definition.id == id);
		}
	}
}
