// Stand-in for Unity IAP, UnityEngine.Purchasing (outside SDK, the store): initialising hands the listener a
// controller holding the products added. A purchase answers unpaid (OnPurchaseFailed, PaymentDeclined) unless
// a test has first called StoreStandIn.MarkPaid(id); then ProcessPurchase is called once for that payment.
// Restoring purchases answers false. What the store was asked is recorded in StoreStandIn.Calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }

	public enum PurchaseProcessingResult { Complete, Pending }

	public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }

	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public class ProductDefinition
	{
		public string id;
		public ProductType type;
		public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
	}

	public class ProductMetadata
	{
		public string localizedTitle = "";
		public string localizedDescription = "";
		public string isoCurrencyCode = "";
		public decimal localizedPrice;
		public string localizedPriceString = "";
	}

	public class Product
	{
		public ProductDefinition definition;
		public ProductMetadata metadata = new ProductMetadata();
		public bool availableToPurchase = true;
		/// <summary>
		/// Every product is on sale with its id as its title and with no price, currency or
		/// description, whereas Unity IAP fills these in from the store.
		/// </summary>
		public Product(ProductDefinition definition) { this.definition = definition; metadata.localizedTitle = definition.id; }
	}

	public class ProductCollection
	{
		public Product[] all;
		public ProductCollection(Product[] all) { this.all = all; }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct;
		public PurchaseEventArgs(Product product) { purchasedProduct = product; }
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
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
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			StoreStandIn.Calls.Add("Initialize(" + builder.products.Count + " products)");
			StoreStandIn store = new StoreStandIn(listener, builder.products);
			// OnInitialized is called at once, inside Initialize, whereas Unity IAP answers later,
			// after the store has returned its products.
			listener.OnInitialized(store, store);
		}
	}

	// The store itself, and the hooks that tests use.
	public class StoreStandIn : IStoreController, IExtensionProvider, IAppleExtensions
	{
		public static readonly List<string> Calls = new List<string>();
		static readonly List<string> paid = new List<string>();

		// Test hook: the player has paid for one purchase of product id; the next InitiatePurchase of it succeeds.
		public static void MarkPaid(string id)
		{
			paid.Add(id);
		}

		// Test hook: forgets payments not yet used and the recorded calls.
		public static void ResetStandIn()
		{
			paid.Clear();
			Calls.Clear();
		}

		readonly IStoreListener listener;
		readonly ProductCollection collection;

		internal StoreStandIn(IStoreListener listener, List<ProductDefinition> definitions)
		{
			this.listener = listener;
			List<Product> list = new List<Product>();
			foreach (ProductDefinition d in definitions)
			{
				list.Add(new Product(d));
			}
			collection = new ProductCollection(list.ToArray());
		}

		public ProductCollection products { get { return collection; } }

		public void InitiatePurchase(string productId)
		{
			Product product = Array.Find(collection.all, p => p.definition.id == productId);
			if (product == null)
			{
				Calls.Add("InitiatePurchase(" + productId + ") unknown");
				listener.OnPurchaseFailed(new Product(new ProductDefinition(productId, ProductType.Consumable)), PurchaseFailureReason.ProductUnavailable);
				return;
			}
			if (paid.Remove(productId))
			{
				Calls.Add("InitiatePurchase(" + productId + ") paid");
				// The listener's result is ignored, so a Pending answer is never delivered again;
				// Unity IAP keeps redelivering a purchase until it is confirmed.
				listener.ProcessPurchase(new PurchaseEventArgs(product));
				return;
			}
			Calls.Add("InitiatePurchase(" + productId + ") unpaid");
			listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
		}

		public T GetExtension<T>() where T : IStoreExtension
		{
			return this is T ? (T)(object)this : default(T);
		}

		public void RestoreTransactions(Action<bool> callback)
		{
			Calls.Add("RestoreTransactions -> false");
			// This always answers false, whereas Unity IAP's Apple extension reports whether the
			// restore succeeded.
			callback(false);
		}
	}
}
