// Stand-in for Unity IAP (UnityEngine.Purchasing): there is no store. It initialises with the
// products the game declares and answers unpaid: every purchase ends in OnPurchaseFailed.
// Only a test's own call to UnityPurchasing.PayForTests makes it report purchases, with a
// receipt signed so that the Security stand-in's validator accepts it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Security;

namespace UnityEngine.Purchasing
{
	/// <summary>
	/// Initialize passes the declared products to OnInitialized one frame later through an Engine
	/// frame hook and never calls OnInitializeFailed. Prices are made up in order: ￥120 for the
	/// first product, ￥240 for the second, and so on, where Unity IAP reports the store's own
	/// prices.
	/// </summary>
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum FakeStoreUIMode { Default, StandardUser, DeveloperUser }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public static class AppleAppStore { public const string Name = "AppleAppStore"; }
	public static class GooglePlay { public const string Name = "GooglePlay"; }

	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> ids = new Dictionary<string, string>();
		public void Add(string id, string store) { ids[store] = id; }
		internal string For(string store) { return ids.TryGetValue(store, out string id) ? id : null; }
		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return ids.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public interface IPurchasingModule { }

	public class StandardPurchasingModule : IPurchasingModule
	{
		public bool useMockBillingSystem;
		public FakeStoreUIMode useFakeStoreUIMode;
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
		public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			// Keeps the Google Play id from storeIDs, or the product id when it has none, on every
			// platform; Unity IAP picks the id of the store in use.
			products.Add(new ProductDefinition(id, storeIDs?.For(GooglePlay.Name) ?? id, type));
			return this;
		}
	}

	public class ProductDefinition
	{
		public readonly string id, storeSpecificId;
		public readonly ProductType type;
		public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
	}

	public class ProductMetadata
	{
		public string localizedPriceString;
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		public ProductMetadata metadata { get; internal set; }
		public bool availableToPurchase { get { return true; } }
		public string receipt { get; internal set; }
	}

	public class ProductCollection
	{
		public Product[] all { get; internal set; }
		public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }
		internal PurchaseEventArgs(Product p) { purchasedProduct = p; }
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension { }
	public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public static class UnityPurchasing
	{
		static bool pays;
		static int transactions;

		/// <summary>For a test's own call only: from now on purchases are paid (true) or refused (false).</summary>
		public static void PayForTests(bool paid) { pays = paid; }

		/// <summary>Initialises on the next frame, as the store answers later than the call.</summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Store store = new Store { listener = listener };
			int price = 0;
			store.products = new ProductCollection {
				all = builder.products.Select(d => new Product { definition = d, metadata = new ProductMetadata { localizedPriceString = "￥" + (price += 120) } }).ToArray()
			};
			Func<bool> hook = null;
			hook = () => {
				Engine.updaters.Remove(hook);
				listener.OnInitialized(store, store);
				return false;
			};
			Engine.updaters.Add(hook);
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			internal IStoreListener listener;
			public ProductCollection products { get; internal set; }

			public void InitiatePurchase(Product product)
			{
				if (!pays) {
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
					return;
				}
				string transaction = "stand-in." + (++transactions);
				string payload = CrossPlatformValidator.Sign(product.definition.storeSpecificId, transaction, Application.identifier);
				product.receipt = JsonUtility.ToJson(new StoreReceipt { Store = GooglePlay.Name, TransactionID = transaction, Payload = payload });
				// The returned Pending is ignored and the purchase is never delivered again,
				// unlike Unity IAP, which holds it until ConfirmPendingPurchase.
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			}

			/// <summary>
			/// Every extension resolves to this store, so asking for a type it does not implement
			/// throws InvalidCastException.
			/// </summary>
			public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }
			public void RestoreTransactions(Action<bool> callback) { callback(true); }
		}
	}

	[Serializable]
	internal class StoreReceipt
	{
		public string Store;
		public string TransactionID;
		public string Payload;
	}
}

namespace UnityEngine.Purchasing.Security
{
	using System.Security.Cryptography;
	using System.Text;

	public class IAPSecurityException : Exception { public IAPSecurityException(string m) : base(m) { } }

	public interface IPurchaseReceipt
	{
		string productID { get; }
		DateTime purchaseDate { get; }
		string transactionID { get; }
	}

	/// <summary>The store keys that Unity IAP's obfuscator generates into the project.</summary>
	public static class GooglePlayTangle { public static byte[] Data() { return Encoding.UTF8.GetBytes("stand-in google play key"); } }
	public static class AppleTangle { public static byte[] Data() { return Encoding.UTF8.GetBytes("stand-in apple key"); } }

	/// <summary>Accepts a receipt whose payload carries the product, the transaction and a signature made with the store key for this app.</summary>
	public class CrossPlatformValidator
	{
		readonly byte[] googleKey;
		readonly string appId;

		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
		{
			googleKey = googlePublicKey;
			appId = appBundleId;
		}

		internal static string Sign(string productId, string transaction, string appId)
		{
			return productId + "|" + transaction + "|" + Mac(GooglePlayTangle.Data(), productId, transaction, appId);
		}

		static string Mac(byte[] key, string productId, string transaction, string appId)
		{
			using (HMACSHA256 h = new HMACSHA256(key))
				return Convert.ToBase64String(h.ComputeHash(Encoding.UTF8.GetBytes(productId + "|" + transaction + "|" + appId)));
		}

		public IPurchaseReceipt[] Validate(string unityIAPReceipt)
		{
			StoreReceipt r = JsonUtility.FromJson<StoreReceipt>(unityIAPReceipt);
			string[] parts = (r?.Payload ?? string.Empty).Split('|');
			// The Apple certificate is ignored, and only receipts marked as Google Play pass.
			if (r == null || r.Store != GooglePlay.Name || parts.Length != 3 || parts[1] != r.TransactionID
				|| parts[2] != Mac(googleKey, parts[0], parts[1], appId))
				throw new IAPSecurityException("invalid receipt");
			return new IPurchaseReceipt[] { new Receipt(parts[0], parts[1]) };
		}

		class Receipt : IPurchaseReceipt
		{
			/// <summary>
			/// purchaseDate is the time of validation, not the time of purchase.
			/// </summary>
			public Receipt(string product, string transaction) { productID = product; transactionID = transaction; purchaseDate = DateTime.UtcNow; }
			public string productID { get; private set; }
			public DateTime purchaseDate { get; private set; }
			public string transactionID { get; private set; }
		}
	}
}
