// Stands in for Unity IAP (UnityEngine.Purchasing): product types, store names, per-store product ids, the
// configuration builder and a billing stand-in store. The store knows the products it was initialized with and
// answers every purchase unpaid (OnPurchaseFailed) on a later frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }

	public class AppleAppStore { public const string Name = "AppleAppStore"; }

	public class GooglePlay { public const string Name = "GooglePlay"; }

	// A product's id in each store, keyed by store name.
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> _ids = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores) _ids[store] = id;
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return _ids.GetEnumerator(); }

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable }

	public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable }

	public enum PurchaseProcessingResult { Complete, Pending }

	public class ProductDefinition
	{
		public string id;
		public ProductType type;
	}

	public class Product
	{
		public ProductDefinition definition;
	}

	public class ProductCollection
	{
		public Product[] all;

		public Product WithID(string id) { return Array.Find(all, p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct;

		public PurchaseEventArgs(Product product) { purchasedProduct = product; }
	}

	public interface IExtensionProvider { }

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public interface IPurchasingModule { }

	public class StandardPurchasingModule : IPurchasingModule
	{
		static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance() { return _instance; }
	}

	public class ConfigurationBuilder
	{
		public readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			// storeIDs is ignored, so every store uses the plain id, while Unity IAP keeps the
			// per-store ids.
			products.Add(new ProductDefinition { id = id, type = type });
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			// Answers at once, inside this call, while Unity IAP initializes asynchronously and
			// calls the listener later.
			if (builder.products.Count == 0)
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
			else
			{
				Store store = new Store(listener, builder.products);
				listener.OnInitialized(store, store);
			}
		}

		// The billing stand-in: no payment is ever taken.
		class Store : IStoreController, IExtensionProvider
		{
			readonly IStoreListener _listener;

			public ProductCollection products { get; }

			public Store(IStoreListener listener, List<ProductDefinition> list)
			{
				_listener = listener;
				products = new ProductCollection { all = list.ConvertAll(d => new Product { definition = d }).ToArray() };
			}

			public void InitiatePurchase(Product product)
			{
				// Every purchase fails, so ProcessPurchase is never called; Unity IAP calls it
				// when a payment completes.
				EngineLoop.Later(1, () => _listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable));
			}
		}
	}
}
