// Stand-in for the app store's billing service under BillingManager (no store here): every product
// answers unpaid unless a test's own call of SetPaid made it paid; each purchase prints
// `[store] Purchase <id>: unpaid|paid`. Engine.Reset forgets the paid products.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Store
{
    public static class StoreService
    {
        static readonly HashSet<string> paid = new HashSet<string>();

        static StoreService()
        {
            Engine.OnReset += paid.Clear;
        }

        public static void Purchase(string productId, Action<bool> onResult)
        {
            bool isPaid = productId != null && paid.Contains(productId);
            Engine.Print("[store] Purchase " + productId + ": " + (isPaid ? "paid" : "unpaid"));
            if (onResult != null)
            {
                onResult(isPaid);
            }
        }

        // Only tests call this: the product answers paid from now on.
        public static void SetPaid(string productId)
        {
            paid.Add(productId);
        }
    }
}
