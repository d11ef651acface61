// Stand-in for Unity IAP's configuration (UnityEngine.Purchasing): ConfigurationBuilder, IDs, store names and IPurchasingModule.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();

		internal readonly IPurchasingModule m_Module;

		ConfigurationBuilder(IPurchasingModule module)
		{
			m_Module = module;
		}

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder(first);
		}

		/// <summary>
		/// Adds a product; its store-specific id is the one <paramref name="storeIDs"/> gives for the store of
		/// this platform, else the id itself. A second product with the same id replaces the first.
		/// </summary>
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			string store = (m_Module as StandardPurchasingModule)?.StoreName;
			string storeSpecificId = storeIDs != null && store != null && storeIDs.TryGet(store, out string specific) ? specific : id;
			m_Products.RemoveAll(p => p.id == id);
			m_Products.Add(new ProductDefinition(id, storeSpecificId, type));
			return this;
		}
	}

	/// <summary>Store-specific product ids, one per store name.</summary>
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> m_StoreToId = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores)
			{
				m_StoreToId[store] = id;
			}
		}

		internal bool TryGet(string store, out string id) => m_StoreToId.TryGetValue(store, out id);

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => m_StoreToId.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public class AppleAppStore
	{
		public const string Name = "AppleAppStore";
	}

	public class GooglePlay
	{
		public const string Name = "GooglePlay";
	}
}

namespace UnityEngine.Purchasing.Extension
{
	public interface IPurchasingModule
	{
	}
}
