/*
 * Relays OpenIAB billing events through one lazily created listener. Its private constructor
 * subscribes a handler to each static OpenIABEventManager event, and each handler re-raises the
 * matching public event only when that event has subscribers. Callers obtain the object through
 * GetInstance, or create it with Instance, then subscribe to the public events. Terminate removes
 * the handlers from OpenIABEventManager.
 */
using UnityEngine;

using OnePF;

namespace Market
{
	internal class IAPListener
	{

		/// <summary>
		/// The shared instance, created by the first Instance or GetInstance call.
		/// </summary>
		private static IAPListener s_instance = null;

		public event System.Action BillingSupported;
		public event System.Action<string> BillingNotSupported;
		public event System.Action<Inventory> QueryInventorySucceded;
		public event System.Action<string> QueryInventoryFailed;
		public event System.Action<Purchase> PurchaseSucceded;
		public event System.Action<int, string> PurchaseFailed;
		public event System.Action<Purchase> ConsumePurchaseSucceded;
		public event System.Action<string> ConsumePurchaseFailed;

		/// <summary>
		/// Being private, the constructor runs only through Instance. Subscribing here means events
		/// reach this object from the moment it exists.
		/// </summary>
		private IAPListener()
		{
			OpenIABEventManager.billingSupportedEvent += new System.Action(Billing_Supported);
			OpenIABEventManager.billingNotSupportedEvent += new System.Action<string> (Billing_NotSupported);
			// queryInventory
			OpenIABEventManager.queryInventorySucceededEvent += new System.Action<Inventory> (Billing_QueryInventorySucceeded);
			OpenIABEventManager.queryInventoryFailedEvent += new System.Action<string> (Billing_QueryInventoryFailed);
			// purchase
			OpenIABEventManager.purchaseSucceededEvent += new System.Action<Purchase> (Billing_PurchaseSucceeded);
			OpenIABEventManager.purchaseFailedEvent += new System.Action<int, string> (Billing_PurchaseFailed);
			// consume
			OpenIABEventManager.consumePurchaseSucceededEvent += new System.Action<Purchase> (Billing_ConsumePurchaseSucceeded);
			OpenIABEventManager.consumePurchaseFailedEvent += new System.Action<string> (Billing_ConsumePurchaseFailed);
		}

		/// <summary>
		/// Creates the instance only when none exists, so repeated calls never subscribe the
		/// handlers twice; it returns nothing.
		/// </summary>
		public static void Instance()
		{
			if(s_instance == null)
			{
				s_instance = new IAPListener();
			}
		}

		public static IAPListener GetInstance()
		{
			if(s_instance == null)
			{
				Instance();
			}

			return s_instance;
		}

		/// <summary>
		/// Removing freshly created delegates works because delegate equality compares target and
		/// method, so each one matches the delegate added in the constructor.
		/// </summary>
		public void Terminate()
		{
			OpenIABEventManager.billingSupportedEvent -= new System.Action(Billing_Supported);
			OpenIABEventManager.billingNotSupportedEvent -= new System.Action<string> (Billing_NotSupported);
			// queryInventory
			OpenIABEventManager.queryInventorySucceededEvent -= new System.Action<Inventory> (Billing_QueryInventorySucceeded);
			OpenIABEventManager.queryInventoryFailedEvent -= new System.Action<string> (Billing_QueryInventoryFailed);
			// purchase
			OpenIABEventManager.purchaseSucceededEvent -= new System.Action<Purchase> (Billing_PurchaseSucceeded);
			OpenIABEventManager.purchaseFailedEvent -= new System.Action<int, string> (Billing_PurchaseFailed);
			// consume
			OpenIABEventManager.consumePurchaseSucceededEvent -= new System.Action<Purchase> (Billing_ConsumePurchaseSucceeded);
			OpenIABEventManager.consumePurchaseFailedEvent -= new System.Action<string> (Billing_ConsumePurchaseFailed);
		}

		void Billing_Supported()
		{
			// The null check avoids invoking an event with no subscribers; every handler below
			// follows the same pattern.
			if(BillingSupported != null)
			{
				BillingSupported();
			}
		}

		void Billing_NotSupported(string error)
		{
			if(BillingNotSupported != null)
			{
				BillingNotSupported(error);
			}
		}

		void Billing_QueryInventorySucceeded(Inventory inventory)
		{
			if(QueryInventorySucceded != null)
			{
				QueryInventorySucceded(inventory);
			}
		}

		void Billing_QueryInventoryFailed(string error)
		{
			if(QueryInventoryFailed != null)
			{
				QueryInventoryFailed(error);
			}
		}

		void Billing_PurchaseSucceeded(Purchase purchase)
		{
			if(PurchaseSucceded != null)
			{
				PurchaseSucceded(purchase);
			}
		}

		/// <summary>
		/// The numeric error code and the message are passed on unchanged.
		/// </summary>
		void Billing_PurchaseFailed(int codError, string error)
		{
			if(PurchaseFailed != null)
			{
				PurchaseFailed(codError, error);
			}
		}

		void Billing_ConsumePurchaseSucceeded(Purchase purchase)
		{
			if(ConsumePurchaseSucceded != null)
			{
				ConsumePurchaseSucceded(purchase);
			}
		}

		void Billing_ConsumePurchaseFailed(string error)
		{
			if(ConsumePurchaseFailed != null)
			{
				ConsumePurchaseFailed(error);
			}
		}
	}
}
