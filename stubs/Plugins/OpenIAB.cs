// Stand-in for the OpenIAB billing plug-in: the calls and events the game uses. No store is reached and no billing
// key is made or checked: a purchase answers unpaid (purchaseFailedEvent) and a restore restores nothing.
using System;
using System.Collections.Generic;

namespace OnePF {

	public enum OptionsVerifyMode { VERIFY_EVERYTHING }

	public enum SearchStrategy { INSTALLER_THEN_BEST_FIT }

	public class Options {
		public OptionsVerifyMode verifyMode;
		public SearchStrategy storeSearchStrategy;
		public Dictionary<string, string> storeKeys;
	}

	public class Purchase {
		public string Sku { get; set; }
	}

	public class Inventory {
		private List<Purchase> m_purchases = new List<Purchase>();

		public List<Purchase> GetAllPurchases() {
			return m_purchases;
		}
	}

	public static class OpenIAB_Android {
		public const string STORE_GOOGLE = "com.google.play";
	}

	public static class OpenIAB {

		public static void init(Options options) {
		}

		public static void mapSku(string sku, string storeName, string storeSku) {
		}

		public static void purchaseProduct(string sku, string developerPayload) {
			OpenIABEventManager.OnPurchaseFailed(1, "Purchase of " + sku + " not paid: there is no billing service");
		}

		public static void consumeProduct(Purchase purchase) {
			OpenIABEventManager.OnConsumePurchaseSucceeded(purchase);
		}

		public static void restoreTransactions() {
			OpenIABEventManager.OnRestoreSucceeded();
		}

		public static void unbindService() {
		}
	}
}

public static class OpenIABEventManager {

	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<OnePF.Inventory> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<OnePF.Purchase> purchaseSucceededEvent;
	public static event Action<int, string> purchaseFailedEvent;
	public static event Action<OnePF.Purchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;
	public static event Action<string> transactionRestoredEvent;
	public static event Action restoreSucceededEvent;
	public static event Action<string> restoreFailedEvent;

	/// <summary>
	/// The only way a purchase succeeds: a test's own call, as if the store had been paid.
	/// </summary>
	public static void OnPurchaseSucceeded(OnePF.Purchase purchase) {
		if(purchaseSucceededEvent != null) {
			purchaseSucceededEvent(purchase);
		}
	}

	internal static void OnPurchaseFailed(int errorCode, string error) {
		if(purchaseFailedEvent != null) {
			purchaseFailedEvent(errorCode, error);
		}
	}

	internal static void OnConsumePurchaseSucceeded(OnePF.Purchase purchase) {
		if(consumePurchaseSucceededEvent != null) {
			consumePurchaseSucceededEvent(purchase);
		}
	}

	internal static void OnRestoreSucceeded() {
		if(restoreSucceededEvent != null) {
			restoreSucceededEvent();
		}
	}
}
