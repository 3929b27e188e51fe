// Stand-in for the store's in-app purchasing (a billing service), not the service: it answers
// unpaid, so every purchase fails, unless a test's own call has set paying.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { PaymentDeclined }

	public class ProductDefinition
	{
		public string id;
	}

	public class Product
	{
		public ProductDefinition definition = new ProductDefinition();
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct;
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public interface IStoreController
	{
		void InitiatePurchase(string productId);
	}

	public class ConfigurationBuilder
	{
		internal List<string> products = new List<string>();

		public static ConfigurationBuilder Instance()
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(id);
			return this;
		}
	}

	public static class UnityPurchasing
	{
		/// <summary>
		/// Only a test sets this: the store then confirms payment.
		/// </summary>
		public static bool paying;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			listener.OnInitialized(new Store { listener = listener, products = builder.products });
		}

		class Store : IStoreController
		{
			internal IStoreListener listener;
			internal List<string> products;

			public void InitiatePurchase(string productId)
			{
				Product product = new Product();
				product.definition.id = productId;
				if (paying && products.Contains(productId))
				{
					listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
				}
				else
				{
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				}
			}
		}
	}
}
