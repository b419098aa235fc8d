// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that lists the configured products and takes no payment.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public interface IPurchasingModule
	{
	}

	public interface IStoreConfiguration
	{
	}

	public interface IGooglePlayConfiguration : IStoreConfiguration
	{
		void SetPublicKey(string key);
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

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
		void ConfirmPendingPurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public class StandardPurchasingModule : IPurchasingModule, IGooglePlayConfiguration
	{
		static readonly StandardPurchasingModule instance_ = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance()
		{
			return instance_;
		}

		public void SetPublicKey(string key)
		{
		}
	}

	public class ConfigurationBuilder
	{
		readonly IPurchasingModule module_;
		internal readonly List<ProductDefinition> products_ = new List<ProductDefinition>();

		ConfigurationBuilder(IPurchasingModule module)
		{
			module_ = module;
		}

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			// The modules after the first are ignored here, unlike Unity IAP, which uses every
			// module given.
			return new ConfigurationBuilder(first);
		}

		public T Configure<T>() where T : IStoreConfiguration
		{
			return (T)module_;
		}

		// The id for this device's store is the first one given.
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs store_ids)
		{
			string store_specific_id = id;
			foreach (var pair in store_ids)
			{
				store_specific_id = pair.Value;
				break;
			}
			products_.Add(new ProductDefinition(id, store_specific_id, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		/// <summary>
		/// For tests only: while set, a purchase succeeds with this receipt. Nothing else sets it,
		/// so every other purchase fails unpaid.
		/// </summary>
		public static string test_receipt_ = null;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var products = new List<Product>();
			foreach (var definition in builder.products_)
			{
				products.Add(new Product(definition));
			}
			var store = new Store(listener, new ProductCollection(products.ToArray()));
			// The listener hears back before Initialize returns, and OnInitializeFailed is never
			// called; Unity IAP answers later, once the store replies.
			listener.OnInitialized(store, store);
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			readonly IStoreListener listener_;
			static int transaction_count_ = 0;

			public ProductCollection products { get; private set; }

			public Store(IStoreListener listener, ProductCollection products)
			{
				listener_ = listener;
				this.products = products;
			}

			public void InitiatePurchase(Product product)
			{
				if (test_receipt_ == null)
				{
					listener_.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable);
					return;
				}
				product.receipt = test_receipt_;
				product.transactionID = "test-" + (++transaction_count_);
				listener_.ProcessPurchase(new PurchaseEventArgs(product));
			}

			/// <summary>
			/// Empty in this stub; in Unity IAP this finishes a purchase that ProcessPurchase
			/// answered Pending.
			/// </summary>
			public void ConfirmPendingPurchase(Product product)
			{
			}

			public T GetExtension<T>() where T : IStoreExtension
			{
				return (T)(object)this;
			}

			// Nothing was bought here, so there is nothing to restore.
			public void RestoreTransactions(Action<bool> callback)
			{
				callback(true);
			}
		}
	}
}
