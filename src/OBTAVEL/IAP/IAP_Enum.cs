/*
 * Product kinds, product identifiers, and the callback signature that receives a ProductProperties
 * value.
 */
namespace OBTAVEL.IAP {
    public enum ProductType {
        Consumable, NonConsumable, Subscription
    }
    public enum Products {
        Empty = 0, SKU_ADMOB,
    }

    public delegate void PurchaseCallback(ProductProperties prop);
}
