/*
 * Enumerates the two inventory kinds: Equipment (0) and Material (1).
 */
namespace mastermind.hol.profile.inventory
{
	public enum InventoryType
	{
		Equipment,
		Material
	}
}
