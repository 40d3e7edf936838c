/*
 * Read-only IIapProduct over a Prime31 GoogleSkuInfo. Each property reads the wrapped SKU on every
 * access.
 */
using Prime31;

namespace Assets.scripts.mastermind.hol.iap.models
{
    public class IapProductGoogle : IIapProduct
    {
        private readonly GoogleSkuInfo _googleSkuInfo;

        public IapProductGoogle(GoogleSkuInfo googleSkuInfo)
        {
            this._googleSkuInfo = googleSkuInfo;
        }

        public string CurrencyCode { get { return _googleSkuInfo.priceCurrencyCode; } }
        public string PriceFormatted { get { return _googleSkuInfo.price; } }
        /// <summary>
        /// This is the SKU's micros amount as text, in millionths of the currency unit, not a
        /// decimal price. For example, 0.99 appears as "990000".
        /// </summary>
        public string PriceAmount { get { return _googleSkuInfo.priceAmountMicros.ToString(); } }
        public string ProductId { get { return _googleSkuInfo.productId; } }
    }
}
