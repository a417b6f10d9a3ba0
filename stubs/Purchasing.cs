// Stand-in for Unity IAP (UnityEngine.Purchasing): the store initializes and lists the products, but answers unpaid: every purchase fails.
// Only a caller's own ProcessPurchase(new PurchaseEventArgs(new Product(id))) stands for a paid purchase.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable }
	public enum PurchaseProcessingResult { Pending }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum InitializationFailureReason { PurchasingUnavailable }

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class ConfigurationBuilder
	{
		public List<Product> products = new List<Product>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule _module)
		{
			return new ConfigurationBuilder();
		}

		/// <summary>
		/// The product type is ignored here, while Unity IAP keeps it with the product.
		/// </summary>
		public ConfigurationBuilder AddProduct(string _id, ProductType _type)
		{
			products.Add(new Product(_id));
			return this;
		}
	}

	public class Product
	{
		public string id;
		public bool availableToPurchase = true;
		// the same for every purchase of this product
		public string transactionID;

		public Product(string _id)
		{
			id = _id;
			transactionID = _id + "-transaction";
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct;

		public PurchaseEventArgs(Product _purchasedProduct)
		{
			purchasedProduct = _purchasedProduct;
		}
	}

	public class ProductCollection
	{
		public List<Product> all;

		public Product WithID(string _id)
		{
			return all.Find(p => p.id == _id);
		}
	}

	public interface IExtensionProvider
	{
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product _product);
		void ConfirmPendingPurchase(Product _product);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController _controller, IExtensionProvider _extensions);
		void OnPurchaseFailed(Product _product, PurchaseFailureReason _failureReason);
	}

	public static class UnityPurchasing
	{
		class store : IStoreController, IExtensionProvider
		{
			public IStoreListener listener;
			public ProductCollection products { get; set; }

			public void InitiatePurchase(Product _product)
			{
				listener.OnPurchaseFailed(_product, PurchaseFailureReason.PaymentDeclined);
			}

			/// <summary>
			/// Does nothing here, while Unity IAP completes the pending transaction with the store.
			/// </summary>
			public void ConfirmPendingPurchase(Product _product)
			{
			}
		}

		public static void Initialize(IStoreListener _listener, ConfigurationBuilder _builder)
		{
			// OnInitialized is called before Initialize returns, while Unity IAP reports it later,
			// once the store has answered.
			store s = new store { listener = _listener, products = new ProductCollection { all = _builder.products } };
			_listener.OnInitialized(s, s);
		}
	}
}
