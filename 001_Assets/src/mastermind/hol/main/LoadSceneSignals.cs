/*
 * Declares the scene-loading signals and the parameter classes some of them carry, each extending
 * StartSignalParams with settable properties. Several world-map signals share
 * LoadWorldMapSignalParams and the hero signals share LoadHeroesSignalParams, while the store and
 * events signals each have their own class.
 */
using mastermind.hol.common;
using mastermind.hol.gamedata.models.leaderboard;
using strange.extensions.signal.impl;

namespace mastermind.hol.main
{
	public class LoadFightSignal : Signal
	{

	}

	public class LoadWorldMapLimitedSignal : Signal<LoadWorldMapSignalParams>
	{
	}

	/// <summary>
	/// Every property may be left unset: references default to null, the bool to false and the
	/// Vector3 to zero.
	/// </summary>
	public class LoadWorldMapSignalParams : StartSignalParams
	{
		public mastermind.hol.gamedata.models.dungeon.IStaticDungeon StaticDungeon { get; set; }
		public mastermind.gamedata.models.castles.IStaticKohCastle StaticKohCastle { get; set; }
		public bool TryShowIntroPopup { get; set; }
		public UnityEngine.Vector3 CameraSnapToPosition { get; set; }
	}

	public class LoadWorldMapSignal : Signal<LoadWorldMapSignalParams>
	{

	}

	public class LoadFightDungeonSignal : Signal
	{
	}

	public class LoadHomeSignal : Signal
	{
	}

	/// <summary>
	/// PlayerHeroStaticId stays 0 and PlayerEquipment stays null until assigned.
	/// </summary>
	public class LoadHeroesSignalParams : StartSignalParams
	{
		public int PlayerHeroStaticId { get; set; }
		public mastermind.hol.gamedata.models.equipment.PlayerEquipment PlayerEquipment { get; set; }
	}

	public class LoadHeroesSignal : Signal<LoadHeroesSignalParams>
	{
	}

	public class LoadHeroProfileSignal : Signal<LoadHeroesSignalParams>
	{
	}

	public class LoadHeroEquipmentDetailsSignal : Signal<LoadHeroesSignalParams>
	{
	}

	public class LoadStoreSignalParams : StartSignalParams
	{
		public mastermind.hol.gamedata.models.item.IStaticItem StaticItem { get; set; }

	}

	public class LoadStoreSignal : Signal<LoadStoreSignalParams>
	{
	}

	public class LoadGuildSignal : Signal
	{
	}

	public class LoadEventsSignalParams : StartSignalParams
	{
		public IStaticLeaderboard StaticLeaderboard { get; set; }
	}

	public class LoadEventsSignal : Signal<LoadEventsSignalParams>
	{
		
	}

	/// <summary>
	/// Carries a PlayerEquipment and a bool directly rather than a parameter class.
	/// </summary>
	public class LoadUpgradeSignal : Signal<mastermind.hol.gamedata.models.equipment.PlayerEquipment, bool>
	{
	}

	public class LoadWorldmapRaidbossSignal : Signal<LoadWorldMapSignalParams>
	{
	}

	public class LoadWorldMapHarvesterSignal : Signal<LoadWorldMapSignalParams>
	{
	}

	public class LoadWorldMapCastleSignal : Signal<LoadWorldMapSignalParams>
	{
	}

	public class LoadWorldMapPersonalbossSignal : Signal<LoadWorldMapSignalParams>
	{
	}

}
