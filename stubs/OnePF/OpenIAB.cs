// Stand-in for OpenIAB's in-app billing (OnePF); nothing can be paid here, so purchases fail unless a test says otherwise.
using System;
using System.Collections.Generic;

namespace OnePF
{
	public static class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play";
	}

	public class Options
	{
		public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
	}

	public class Purchase
	{
		/// <summary>
		/// Only the SKU is kept here, while OpenIAB's Purchase also carries the order id, token and
		/// other store fields.
		/// </summary>
		public string Sku { get; private set; }

		internal Purchase(string sku)
		{
			Sku = sku;
		}
	}

	public class Inventory
	{
		readonly List<Purchase> purchases;

		internal Inventory(List<Purchase> purchases)
		{
			this.purchases = purchases;
		}

		public List<Purchase> GetAllPurchases()
		{
			return new List<Purchase>(purchases);
		}
	}

	public static class OpenIABEventManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<Purchase> purchaseSucceededEvent;
		public static event Action<int, string> purchaseFailedEvent;
		public static event Action<Purchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;
		/// <summary>
		/// Nothing here raises the three restore events.
		/// </summary>
		public static event Action<string> transactionRestoredEvent;
		public static event Action restoreSucceededEvent;
		public static event Action<string> restoreFailedEvent;
		public static event Action<Inventory> queryInventorySucceededEvent;

		/// <summary>
		/// Each event fires synchronously inside the calling method here, whereas OpenIAB on a
		/// device reports setup, purchases and consumes later through store callbacks.
		/// </summary>
		internal static void BillingSupported() { billingSupportedEvent?.Invoke(); }
		internal static void BillingNotSupported(string e) { billingNotSupportedEvent?.Invoke(e); }
		internal static void PurchaseSucceeded(Purchase p) { purchaseSucceededEvent?.Invoke(p); }
		internal static void PurchaseFailed(int code, string e) { purchaseFailedEvent?.Invoke(code, e); }
		internal static void ConsumeSucceeded(Purchase p) { consumePurchaseSucceededEvent?.Invoke(p); }
		internal static void ConsumeFailed(string e) { consumePurchaseFailedEvent?.Invoke(e); }
		internal static void InventoryReceived(Inventory i) { queryInventorySucceededEvent?.Invoke(i); }
	}

	public static class OpenIAB
	{
		// Google Play's "user canceled" response: what an unpaid purchase looks like to the game.
		const int UserCanceled = 1;
		static readonly Dictionary<string, string> skus = new Dictionary<string, string>();
		// Bought and not yet consumed, as a store keeps managed products.
		static readonly List<Purchase> owned = new List<Purchase>();
		static bool initialized, nextPaid;

		// For tests only: lets the next purchase go through as paid (nothing else may call this).
		public static void SetNextPurchasePaid(bool paid)
		{
			nextPaid = paid;
		}

		public static void mapSku(string sku, string storeName, string storeSku)
		{
			skus[sku] = storeName + ":" + storeSku;
		}

		public static void init(Options options)
		{
			// Billing counts as supported whenever any store key is set, rather than after asking
			// the device's store.
			initialized = options.storeKeys.Count > 0;
			if (initialized)
				OpenIABEventManager.BillingSupported();
			else
				OpenIABEventManager.BillingNotSupported("no store key");
		}

		public static void queryInventory(string[] inventorySkus)
		{
			if (!initialized)
			{
				OpenIABEventManager.BillingNotSupported("billing not initialized");
				return;
			}
			OpenIABEventManager.InventoryReceived(new Inventory(owned.FindAll(p => Array.IndexOf(inventorySkus, p.Sku) >= 0)));
		}

		public static void purchaseProduct(string sku)
		{
			bool paid = nextPaid;
			nextPaid = false;
			if (!initialized || !skus.ContainsKey(sku))
				OpenIABEventManager.PurchaseFailed(UserCanceled, initialized ? "unknown sku " + sku : "billing not initialized");
			else if (!paid)
				OpenIABEventManager.PurchaseFailed(UserCanceled, "purchase not paid: " + sku);
			else
			{
				var p = new Purchase(sku);
				owned.Add(p);
				OpenIABEventManager.PurchaseSucceeded(p);
			}
		}

		public static void consumeProduct(Purchase purchase)
		{
			if (owned.Remove(purchase))
				OpenIABEventManager.ConsumeSucceeded(purchase);
			else
				OpenIABEventManager.ConsumeFailed("not owned: " + purchase.Sku);
		}
	}
}
