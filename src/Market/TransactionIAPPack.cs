/*
 * Buys a pack ticket with real money and, once the billing listener reports success, runs a list
 * of child transactions that deliver the pack's contents. It follows the single-ticket IAP flow:
 * the constructor subscribes to three IAPListener events, and Excecute starts the OpenIAB purchase
 * of the pack's IdIAP. The first handler to fire raises Success or Fail and then unsubscribes all
 * three.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Market
{
    public class TransactionIAPPack : ITransaction
    {

        #region Properties
        /// <summary>
        /// IAP 
        /// </summary>
        protected Ticket m_ticket;
        /// <summary>
        /// Child transactions copied from the constructor argument. They are executed in this array
        /// order after a successful purchase.
        /// </summary>
        protected ITransaction[] m_items;
        private bool m_buyOnce;
        #endregion

        #region Ctors
        public TransactionIAPPack(Ticket ticket, IEnumerable<ITransaction> items,
            bool buyOnce = false)
        {
            m_ticket = ticket;
            m_buyOnce = buyOnce;

            // The sequence is walked twice, first to size the array and then to fill it, so it
            // must yield the same items both times. An empty sequence gives an empty array, and a
            // null one throws here.
            int count = 0;
            foreach (ITransaction item in items)
            {
                count++;
            }

            m_items = new ITransaction[count];
            count = 0;
            foreach (ITransaction item in items)
            {
                m_items[count++] = item;
            }

            IAPListener.GetInstance().PurchaseSucceded += PurchaseSucceded;
            IAPListener.GetInstance().PurchaseFailed += PurchaseFailed;
            IAPListener.GetInstance().BillingNotSupported += BillingNotSupported;
        }
        #endregion

        #region ITransaction

        #region Events

        public event TransactionHandler Success;

        public event TransactionHandler Fail;
        #endregion

        #region Properties
        public float Price
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public float Quantity
        {
            get
            {
                // Fixed at 1, so a successful purchase adds one unit of the pack ticket.
                return 1;
            }
            set
            {
            }
        }

        public Ticket Ticket
        {
            get
            {
                return m_ticket;
            }
            set
            {
                m_ticket = value;
            }
        }

        public ITransaction[] Items
        {
            get
            {
                return m_items;
            }
        }

        public Currency Exchange
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public bool BuyOnce
        {
            get
            {
                return m_buyOnce;
            }
            set
            {
                m_buyOnce = value;
            }
        }
        #endregion
        #region Methods
        public virtual void Excecute()
        {
            // Si el item ya ha sido comprado salir
            if (BuyOnce && Ticket.IsBought())
                return;
            if (Ticket.IsIAP())
                OnePF.OpenIAB.purchaseProduct(Ticket.IdIAP, string.Empty);
        }

        protected virtual void PurchaseSucceded(OnePF.Purchase obj)
        {
            // Children run only after the pack ticket is credited. For example, with three gift
            // transactions they execute in array order, each adding its own quantity. Their
            // results are not checked, so Success follows regardless of what each child does.
            if (Store.GetInstance().Give(Ticket, Quantity))
            {
                foreach (ITransaction item in m_items)
                {
                    item.Excecute();
                }

                if (Success != null)
                    Success(this);
            }
            IAPListener.GetInstance().PurchaseSucceded -= PurchaseSucceded;
            IAPListener.GetInstance().PurchaseFailed -= PurchaseFailed;
            IAPListener.GetInstance().BillingNotSupported -= BillingNotSupported;
        }

        /// <summary>
        /// Fail is raised without running any child, so nothing from the pack is delivered.
        /// </summary>
        protected virtual void PurchaseFailed(int codError, string obj)
        {
            if (Fail != null)
                Fail(this);
            IAPListener.GetInstance().PurchaseSucceded -= PurchaseSucceded;
            IAPListener.GetInstance().PurchaseFailed -= PurchaseFailed;
            IAPListener.GetInstance().BillingNotSupported -= BillingNotSupported;
        }

        protected virtual void BillingNotSupported(string obj)
        {
            if (Fail != null)
                Fail(this);
            IAPListener.GetInstance().PurchaseSucceded -= PurchaseSucceded;
            IAPListener.GetInstance().PurchaseFailed -= PurchaseFailed;
            IAPListener.GetInstance().BillingNotSupported -= BillingNotSupported;
        }
        #endregion

        #endregion

    }
}
