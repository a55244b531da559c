// Stand-in for Unity IAP and the app store's billing: plain replacement written from the sauce's calls.
using System;

namespace UnityEngine.Purchasing
{
    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public static class BillingStore
    {
        /// <summary>Purchases are paid only when a test sets this.</summary>
        public static bool answersPaid;

        public static void Initialize(Action onInitialized)
        {
            Console.WriteLine("[billing] initialized");
            onInitialized();
        }

        public static void Purchase(string productId, Action<string> onComplete, Action<string, PurchaseFailureReason> onFailure)
        {
            if (answersPaid)
            {
                Console.WriteLine("[billing] purchase paid: " + productId);
                onComplete(productId);
                return;
            }
            Console.WriteLine("[billing] purchase declined: " + productId);
            onFailure(productId, PurchaseFailureReason.PaymentDeclined);
        }

        public static void Restore(Action<string> onRestored)
        {
            Console.WriteLine("[billing] restore: nothing to restore");
        }
    }
}
