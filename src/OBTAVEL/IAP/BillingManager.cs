using System.Collections.Generic;
using UnityEngine;

namespace OBTAVEL.IAP
{
    /// <summary>
    /// Buys products through the store. Only a purchase the store reports as paid delivers the
    /// product; for SKU_ADMOB that turns the ads off through ManagerGoogle, which saves it.
    /// </summary>
    public static class BillingManager
    {
        private static readonly Dictionary<Products, ProductProperties> products = new Dictionary<Products, ProductProperties>
        {
            { Products.SKU_ADMOB, new ProductProperties(Products.SKU_ADMOB, "sku_admob", ProductType.NonConsumable) },
        };

        /// <summary>
        /// The store properties of a product, or null for Empty.
        /// </summary>
        public static ProductProperties GetProduct(Products product)
        {
            ProductProperties prop;
            products.TryGetValue(product, out prop);
            return prop;
        }

        public static void Purchase(Products product)
        {
            ProductProperties prop = GetProduct(product);
            if (prop == null)
            {
                Debug.LogError("BillingManager: unknown product " + product);
                return;
            }
            Debug.Log("BillingManager: purchasing " + prop);
            Store.StoreService.Purchase(prop.id, paid => PurchaseResult(prop, paid));
        }

        private static void PurchaseResult(ProductProperties prop, bool paid)
        {
            if (!paid)
            {
                Debug.Log("BillingManager: purchase of " + prop.id + " not completed");
                return;
            }
            Debug.Log("BillingManager: purchased " + prop.id);
            switch (prop.product)
            {
                case Products.SKU_ADMOB:
                    ManagerGoogle.DisableAdmob();
                    break;
            }
        }
    }
}
