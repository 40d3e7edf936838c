/*
 * A plain settable IIapProduct. Its copy constructor takes the four string fields of any other
 * IIapProduct into a standalone object of the type that PersistentIapData's LastIapProduct holds.
 */
namespace Assets.scripts.mastermind.hol.iap.models
{
    public class IapProduct : IIapProduct
    {
        public IapProduct() { }

        /// <summary>
        /// Values are read once, at construction, so later changes to the source are not reflected.
        /// </summary>
        public IapProduct(IIapProduct product)
        {
            this.CurrencyCode = product.CurrencyCode;
            this.PriceAmount = product.PriceAmount;
            this.PriceFormatted = product.PriceFormatted;
            this.ProductId = product.ProductId;
        }

        public string CurrencyCode { get; set; }

        public string PriceAmount { get; set; }

        public string PriceFormatted { get; set; }

        public string ProductId { get; set; }
    }
}
