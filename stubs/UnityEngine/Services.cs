// Stand-in for the Unity engine's services: Social (achievements in memory), Unity Ads (never ready), Unity IAP (an unpaid store), Unity Analytics (recorded and logged, not sent), and the Android Java bridge (fails off Android).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
		void ReportProgress(Action<bool> callback);
	}

	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine
{
	// The local user of this machine signs in at once; achievements are kept in memory by id,
	// in the order first reported.
	public static class Social
	{
		private static readonly LocalUser user = new LocalUser();
		private static readonly Dictionary<string, double> progress = new Dictionary<string, double>();
		private static readonly List<string> order = new List<string>();

		public static ILocalUser localUser
		{
			get { return user; }
		}

		public static IAchievement CreateAchievement()
		{
			return new Achievement();
		}

		public static void ReportProgress(string achievementID, double progressDone, Action<bool> callback)
		{
			if (achievementID == null)
			{
				throw new ArgumentNullException("achievementID");
			}
			if (!progress.ContainsKey(achievementID))
			{
				order.Add(achievementID);
			}
			progress[achievementID] = progressDone;
			Debug.Log("Social.ReportProgress " + achievementID + " " + progressDone);
			if (callback != null)
			{
				callback(true);
			}
		}

		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			var list = order.Select(id => (IAchievement)new Achievement { id = id, percentCompleted = progress[id] }).ToArray();
			if (callback != null)
			{
				callback(list);
			}
		}

		private class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }

			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				if (callback != null)
				{
					callback(true);
				}
			}
		}

		private class Achievement : IAchievement
		{
			public string id { get; set; }
			public double percentCompleted { get; set; }

			public bool completed
			{
				get { return percentCompleted >= 100.0; }
			}

			public void ReportProgress(Action<bool> callback)
			{
				Social.ReportProgress(id, percentCompleted, callback);
			}
		}
	}

	// The Java bridge exists only on Android: off it, making one throws.
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args)
		{
			throw NotOnAndroid("AndroidJavaObject");
		}

		protected AndroidJavaObject()
		{
		}

		public T GetStatic<T>(string fieldName)
		{
			throw NotOnAndroid(GetType().Name);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			throw NotOnAndroid(GetType().Name);
		}

		public void Call(string methodName, params object[] args)
		{
			throw NotOnAndroid(GetType().Name);
		}

		internal static Exception NotOnAndroid(string type)
		{
			return new Exception(type + " is only available on Android");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			throw NotOnAndroid("AndroidJavaClass");
		}
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public enum PlacementState
	{
		Ready,
		NotAvailable
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	// No ad network here: no placement is ever ready, and showing one fails.
	public static class Advertisement
	{
		public static bool IsReady(string placementId)
		{
			return false;
		}

		public static PlacementState GetPlacementState()
		{
			return PlacementState.NotAvailable;
		}

		public static void Show(string placementId)
		{
			Show(placementId, null);
		}

		public static void Show(string placementId, ShowOptions options)
		{
			Debug.Log("Advertisement.Show " + placementId + ": not available");
			if (options != null && options.resultCallback != null)
			{
				options.resultCallback(ShowResult.Failed);
			}
		}
	}
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult
	{
		Ok
	}

	public class CustomEventRecord
	{
		public string name;
		public Dictionary<string, object> parameters;
	}

	// Events are kept in Events (for tests) and logged; nothing is sent.
	public static class Analytics
	{
		public static readonly List<CustomEventRecord> Events = new List<CustomEventRecord>();

		public static AnalyticsResult CustomEvent(string customEventName)
		{
			return CustomEvent(customEventName, null);
		}

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			var copy = eventData == null ? null : new Dictionary<string, object>(eventData);
			Events.Add(new CustomEventRecord { name = customEventName, parameters = copy });
			var text = copy == null ? "" : " {" + string.Join(", ", copy.Select(p => p.Key + "=" + p.Value)) + "}";
			Debug.Log("Analytics.CustomEvent " + customEventName + text);
			return AnalyticsResult.Ok;
		}

		public static void FlushEvents()
		{
		}
	}
}

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription
	}

	public enum PurchaseProcessingResult
	{
		Complete,
		Pending
	}

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable,
		ProductUnavailable,
		UserCancelled,
		PaymentDeclined,
		Unknown
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable,
		NoProductsAvailable,
		AppNotKnown
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
		void InitiatePurchase(string productId);
		void ConfirmPendingPurchase(Product product);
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

	public class StandardPurchasingModule : IPurchasingModule
	{
		private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

		private StandardPurchasingModule()
		{
		}

		public static StandardPurchasingModule Instance()
		{
			return instance;
		}
	}

	public class ProductDefinition
	{
		public ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			this.storeSpecificId = id;
			this.type = type;
		}

		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }
	}

	public class ProductMetadata
	{
		public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal price)
		{
			localizedPriceString = priceString;
			localizedTitle = title;
			localizedDescription = description;
			isoCurrencyCode = currencyCode;
			localizedPrice = price;
		}

		public string localizedPriceString { get; private set; }
		public string localizedTitle { get; private set; }
		public string localizedDescription { get; private set; }
		public string isoCurrencyCode { get; private set; }
		public decimal localizedPrice { get; private set; }
	}

	public class Product
	{
		internal Product(ProductDefinition definition, ProductMetadata metadata, bool availableToPurchase)
		{
			this.definition = definition;
			this.metadata = metadata;
			this.availableToPurchase = availableToPurchase;
		}

		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		public bool availableToPurchase { get; private set; }
		public bool hasReceipt { get; internal set; }
	}

	public class ProductCollection
	{
		private readonly Product[] products;

		internal ProductCollection(Product[] products)
		{
			this.products = products;
		}

		public Product[] all
		{
			get { return products; }
		}

		public Product WithID(string id)
		{
			return products.FirstOrDefault(p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}

		public Product purchasedProduct { get; private set; }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		private ConfigurationBuilder()
		{
		}

		/// <summary>
		/// The modules passed in are ignored in this stub, unlike Unity, which uses them to choose
		/// the store.
		/// </summary>
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			if (products.All(p => p.id != id))
			{
				products.Add(new ProductDefinition(id, type));
			}
			return this;
		}
	}

	public static class UnityPurchasing
	{
		// Answers at once: the store knows the products the builder names.
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			if (builder.products.Count == 0)
			{
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			var store = new FakeStore(listener, builder.products.Select(FakeStore.MakeProduct).ToArray());
			listener.OnInitialized(store, store);
		}
	}

	// The store of this machine: every purchase is unpaid (PaymentDeclined) unless a test has
	// called SucceedNextPurchase for that product id. Every product costs "$0.99" (0.99 USD).
	public class FakeStore : IStoreController, IExtensionProvider, IAppleExtensions
	{
		public const string PriceString = "$0.99";
		public const decimal Price = 0.99m;
		public const string CurrencyCode = "USD";

		private static readonly List<string> succeedNext = new List<string>();

		private readonly IStoreListener listener;
		private readonly ProductCollection collection;

		internal FakeStore(IStoreListener listener, Product[] products)
		{
			this.listener = listener;
			collection = new ProductCollection(products);
		}

		// For tests only: the next purchase of this product id succeeds, once.
		public static void SucceedNextPurchase(string productId)
		{
			succeedNext.Add(productId);
		}

		public static void Reset()
		{
			succeedNext.Clear();
		}

		internal static Product MakeProduct(ProductDefinition definition)
		{
			// Every product takes its id as its title and has an empty description here, unlike
			// Unity, which takes both from the store.
			return new Product(definition, new ProductMetadata(PriceString, definition.id, "", CurrencyCode, Price), true);
		}

		public ProductCollection products
		{
			get { return collection; }
		}

		public void InitiatePurchase(string productId)
		{
			var product = collection.WithID(productId)
				?? new Product(new ProductDefinition(productId, ProductType.Consumable), new ProductMetadata("", productId, "", "", 0m), false);
			InitiatePurchase(product);
		}

		public void InitiatePurchase(Product product)
		{
			if (product == null || !product.availableToPurchase || !collection.all.Contains(product))
			{
				Debug.Log("Purchase failed: product unavailable");
				listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
				return;
			}
			var id = product.definition.id;
			if (!succeedNext.Remove(id))
			{
				Debug.Log("Purchase of " + id + " declined: no payment on this machine");
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}
			Debug.Log("Purchase of " + id + " succeeded (set by a test)");
			product.hasReceipt = true;
			// ProcessPurchase runs inside InitiatePurchase, before it returns, unlike Unity, where
			// the store answers later; a listener that expects the purchase call to return before
			// it is called back will see the opposite order here.
			var result = listener.ProcessPurchase(new PurchaseEventArgs(product));
			if (result == PurchaseProcessingResult.Complete)
			{
				ConfirmPendingPurchase(product);
			}
		}

		// A consumable's receipt lasts until its purchase is confirmed; others keep it.
		public void ConfirmPendingPurchase(Product product)
		{
			if (product != null && product.definition.type == ProductType.Consumable)
			{
				product.hasReceipt = false;
			}
		}

		public T GetExtension<T>() where T : IStoreExtension
		{
			return this is T extension ? extension : default(T);
		}

		// Nothing was bought through a real store here, so there is nothing to restore.
		public void RestoreTransactions(Action<bool> callback)
		{
			if (callback != null)
			{
				callback(true);
			}
		}
	}
}
