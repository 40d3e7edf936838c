/*
 * Enumerates town interactables; implicit values run from Guild (0) to PersonalBoss (8).
 */
namespace mastermind.hol.town
{
	public enum TownInteractable
	{
		Guild,
		Harvester,
		Heroes,
		Limited,
		Pve,
		Pvp,
		RaidBoss,
		Castle,
		PersonalBoss
	}
}
