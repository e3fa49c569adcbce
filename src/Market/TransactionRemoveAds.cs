/*
 * Behaves exactly like the single-ticket IAP transaction, because its success handler only
 * forwards to the base handler.
 */
using UnityEngine;

namespace Market
{
    public class TransactionRemoveAds : TransactionIAP
    {
        public TransactionRemoveAds(Ticket ticket, bool buyOnce = false)
            : base(ticket, buyOnce)
        {

        }

        protected override void PurchaseSucceded(OnePF.Purchase obj)
        {
            base.PurchaseSucceded(obj);
        }
    }
}
