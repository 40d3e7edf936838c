/*
 * Tells whether a purchase is of a store item or a guild item.
 */
namespace Assets.scripts.mastermind.hol.common
{
	public enum PurchaseType
	{
		StoreItem,
		GuildItem
	}
}
