using mastermind.hol.gamedata.util;
using Newtonsoft.Json;

namespace mastermind.gamedata.models.common
{
	/// <summary>
	/// Where a reward or a battle comes from. The server writes these as snake_case keys
	/// ("raid_personal"); the PVP_* members name the kinds of player battles in request paths.
	/// </summary>
	[JsonConverter(typeof(HolEnumConverter))]
	public enum SourceType
	{
		None,
		Battle,
		Dungeon,
		Goal,
		Event,
		Crate,
		Gacha,
		IapPurchase,
		PromoRedeem,
		LeveledUp,
		EquipmentExperience,
		Pvp,
		Pvp_Harvester,
		Harvester,
		HarvesterLeague,
		RewardHarvester,
		Raid,
		RaidPersonal,
		Glb,
		GlbLeader,
		GlbPersonal,
		Koh,
		Cwar,
		CwarLeader,
		PVP_BATTLE,
		PVP_CASTLE,
		PVP_KOH,
		PVP_HARVESTER = Pvp_Harvester,
	}
}
