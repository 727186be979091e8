// Stand-in only (not a Unity IAP name): the host side of the billing stand-in. Unpaid by default: a purchase fails
// with PaymentDeclined and a restore finds nothing. Only a test's own call sets `paying`; then a purchase calls
// ProcessPurchase, and a restore re-processes the non-consumables bought earlier in this process.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public static class StandInStore
	{
		/// <summary>Off by default; only a test sets it (and resets it).</summary>
		public static bool paying;

		static readonly Dictionary<string, ProductMetadata> prices = new Dictionary<string, ProductMetadata>();
		static readonly List<string> boughtNonConsumables = new List<string>();
		static readonly List<string> processed = new List<string>();

		/// <summary>Record: the product ids passed to ProcessPurchase, oldest first.</summary>
		public static IReadOnlyList<string> processedPurchases { get { return processed; } }

		/// <summary>Sets a product's price; a product not in the table is still available, with
		/// an empty price string and price 0. Read when the store initializes.</summary>
		public static void SetPrice(string productId, string localizedPriceString, decimal price, string isoCurrencyCode = "")
		{
			prices[productId] = new ProductMetadata(localizedPriceString ?? "", price, isoCurrencyCode ?? "");
		}

		internal static Product MakeProduct(ProductDefinition definition)
		{
			ProductMetadata metadata;
			if (!prices.TryGetValue(definition.id, out metadata)) metadata = new ProductMetadata("", 0m, "");
			return new Product(definition, metadata, true);
		}

		internal class Controller : IStoreController, IExtensionProvider, IAppleExtensions
		{
			readonly IStoreListener listener;
			readonly ProductCollection collection;
			bool purchasePending;

			internal Controller(IStoreListener listener, ProductCollection collection)
			{
				this.listener = listener;
				this.collection = collection;
			}

			public ProductCollection products { get { return collection; } }

			public void InitiatePurchase(Product product)
			{
				if (purchasePending)
				{
					StandInCallbacks.Later(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending));
					return;
				}
				if (product == null || !product.availableToPurchase || collection.WithID(product.definition.id) == null)
				{
					StandInCallbacks.Later(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable));
					return;
				}
				purchasePending = true;
				bool paid = paying;
				Debug.Log("Store (stand-in): purchase of " + product.definition.id + (paid ? " (paying)" : " (unpaid: will be declined)"));
				StandInCallbacks.Later(() =>
				{
					purchasePending = false;
					if (!paid)
					{
						listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
						return;
					}
					if (product.definition.type == ProductType.NonConsumable && !boughtNonConsumables.Contains(product.definition.id))
						boughtNonConsumables.Add(product.definition.id);
					Process(product);
				});
			}

			void Process(Product product)
			{
				processed.Add(product.definition.id);
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			}

			public T GetExtension<T>() where T : IStoreExtension
			{
				return this is T ? (T)(object)this : default(T);
			}

			public void RestoreTransactions(Action<bool> callback)
			{
				bool paid = paying;
				StandInCallbacks.Later(() =>
				{
					if (paid)
					{
						foreach (var id in boughtNonConsumables.ToArray())
						{
							var product = collection.WithID(id);
							if (product != null) Process(product);
						}
					}
					if (callback != null) callback(paid);
				});
			}
		}
	}
}
