/*
 * The tabs of the heroes screen: profile, inventory and material.
 */
namespace Assets.scripts.mastermind.hol.heroes
{
	public enum HeroesTabs
	{
		Profile,
		Inventory,
		Material
	}
}
