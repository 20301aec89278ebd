namespace OBTAVEL.IAP
{
    /// <summary>
    /// A product of the store: which one it is for the game, its id in the store and its kind.
    /// </summary>
    public class ProductProperties
    {
        public readonly Products product;
        public readonly string id;
        public readonly ProductType type;

        public ProductProperties(Products product, string id, ProductType type)
        {
            this.product = product;
            this.id = id;
            this.type = type;
        }

        public override string ToString()
        {
            return product + " (" + id + ", " + type + ")";
        }
    }
}
