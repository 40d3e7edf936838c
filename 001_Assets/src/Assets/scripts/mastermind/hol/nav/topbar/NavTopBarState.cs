/*
 * The screen states the top navigation bar can be in, with None for no state.
 */
namespace Assets.scripts.mastermind.hol.nav.topbar
{
	public enum NavTopBarState
	{
		None,
		Home,
		Heroes,
		Items,
		WorldMap,
		Fight,
		FightPvE,
		FightPvP,
		FightElite,
		Harvester,
		RaidBoss,
		PersonalRaidBoss,
		Koh,
		Guild,
		GuildStore,
		GuildStoreRestock,
		Events
	}
}
