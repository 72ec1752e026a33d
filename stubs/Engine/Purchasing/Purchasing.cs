// Stand-in for Unity Purchasing (UnityEngine.Purchasing), an app store that ANSWERS UNPAID.
// Initialize succeeds: OnInitialized gets a controller whose products are the ones given to the
// ConfigurationBuilder. InitiatePurchase never pays: it always ends in
// OnPurchaseFailed(product, PaymentDeclined) - never ProcessPurchase - unless a test has set the
// stand-in-only switch UnityPurchasing.TestPaysNextPurchase, which makes the next purchase alone
// be paid (ProcessPurchase with a made-up receipt). Nothing outside tests sets it.
// ProductCatalog.LoadDefaultCatalog reads the editor-made catalog, Resources/IAPProductCatalog
// (JSON), for its products' ids and types; without it the catalog is empty.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription,
	}

	public enum PurchaseProcessingResult
	{
		Complete,
		Pending,
	}

	public enum PurchaseFailureReason
	{
		ProductUnavailable,
		PaymentDeclined,
		UserCancelled,
	}

	public enum InitializationFailureReason
	{
		NoProductsAvailable,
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
	}

	public interface IStoreExtension
	{
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IPurchasingModule
	{
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }

		internal ProductDefinition(string id, string storeSpecificId, ProductType type)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
			this.type = type;
		}
	}

	public class ProductMetadata
	{
		// The store tells no prices here.
		public string localizedPriceString { get { return ""; } }
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		public bool availableToPurchase { get { return true; } }
		public string receipt { get; internal set; }
		public string transactionID { get; internal set; }

		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
			metadata = new ProductMetadata();
		}
	}

	public class ProductCollection
	{
		readonly List<Product> list;

		internal ProductCollection(List<Product> list) { this.list = list; }

		// By the general id or the store-specific one; null when there is none.
		public Product WithID(string id)
		{
			foreach (Product p in list)
				if (p.definition.id == id) return p;
			foreach (Product p in list)
				if (p.definition.storeSpecificId == id) return p;
			return null;
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
	}

	// Store-specific ids of a product: store name -> id.
	public class IDs
	{
		internal readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores) byStore[store] = id;
		}
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		// The store of the platform: Apple's on iPhone/macOS players, Google's on Android.
		internal string storeName
		{
			get
			{
				switch (Application.platform)
				{
					case RuntimePlatform.IPhonePlayer:
					case RuntimePlatform.OSXPlayer:
						return "AppleAppStore";
					case RuntimePlatform.Android:
						return "GooglePlay";
					default:
						return "";
				}
			}
		}

		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly string storeName;
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		ConfigurationBuilder(string storeName) { this.storeName = storeName; }

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			StandardPurchasingModule std = first as StandardPurchasingModule;
			return new ConfigurationBuilder(std != null ? std.storeName : "");
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type) { return AddProduct(id, type, null); }

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			string specific = id;
			string s;
			if (storeIDs != null && storeIDs.byStore.TryGetValue(storeName, out s)) specific = s;
			products.RemoveAll(p => p.id == id);
			products.Add(new ProductDefinition(id, specific, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		// Stand-in only, for tests: the next InitiatePurchase is paid (ProcessPurchase), once.
		public static bool TestPaysNextPurchase;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			List<Product> list = new List<Product>();
			foreach (ProductDefinition d in builder.products) list.Add(new Product(d));
			StoreController store = new StoreController(listener, new ProductCollection(list), builder.storeName);
			listener.OnInitialized(store, store);
		}
	}

	internal sealed class StoreController : IStoreController, IExtensionProvider, IAppleExtensions
	{
		readonly IStoreListener listener;
		readonly string storeName;

		internal StoreController(IStoreListener listener, ProductCollection products, string storeName)
		{
			this.listener = listener;
			this.products = products;
			this.storeName = storeName;
		}

		public ProductCollection products { get; private set; }

		public void InitiatePurchase(Product product)
		{
			if (product == null || products.WithID(product.definition.id) != product)
			{
				listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
				return;
			}
			if (!UnityPurchasing.TestPaysNextPurchase)
			{
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}
			UnityPurchasing.TestPaysNextPurchase = false;
			product.transactionID = Guid.NewGuid().ToString("N");
			product.receipt = "{\"Store\":\"" + storeName + "\",\"TransactionID\":\"" + product.transactionID
				+ "\",\"ProductID\":\"" + product.definition.storeSpecificId + "\"}";
			listener.ProcessPurchase(new PurchaseEventArgs(product));
		}

		public T GetExtension<T>() where T : IStoreExtension
		{
			return this is T ? (T)(object)this : default(T);
		}

		// Nothing was ever paid, so there is nothing to restore; the restore itself succeeds.
		public void RestoreTransactions(Action<bool> callback)
		{
			if (callback != null) callback(true);
		}
	}

	public class StoreID
	{
		public string store;
		public string id;
	}

	public class ProductCatalogItem
	{
		public string id;
		public ProductType type;
		internal readonly List<StoreID> storeIDs = new List<StoreID>();

		public ICollection<StoreID> allStoreIDs { get { return storeIDs; } }
	}

	public class ProductCatalog
	{
		readonly List<ProductCatalogItem> items = new List<ProductCatalogItem>();

		public ICollection<ProductCatalogItem> allProducts { get { return items; } }

		// Each product of the catalog asset, an object that starts {"id": "...", "type": N (a ProductType).
		public static ProductCatalog LoadDefaultCatalog()
		{
			ProductCatalog catalog = new ProductCatalog();
			TextAsset asset = Resources.Load("IAPProductCatalog") as TextAsset;
			if (asset == null) return catalog;
			foreach (Match m in Regex.Matches(asset.text, "\\{\\s*\"id\"\\s*:\\s*\"([^\"]*)\"\\s*,\\s*\"type\"\\s*:\\s*(\\d+)"))
				catalog.items.Add(new ProductCatalogItem { id = m.Groups[1].Value, type = (ProductType)int.Parse(m.Groups[2].Value) });
			return catalog;
		}
	}
}
