/*
 * A purchasable product's id, currency code and price, raw and formatted, all strings.
 */
namespace Assets.scripts.mastermind.hol.iap.models
{
	public interface IIapProduct
	{
		string CurrencyCode { get; }
		string PriceAmount { get; }
		string PriceFormatted { get; }
		string ProductId { get; }
	}
}
