using System.Collections.Generic;
using System.Linq;
using Assets.Plugins.mastermind.gamedata.models.guild;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.player;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.models.pvp
{
	/// <summary>
	/// A player-versus-player battle the player entered: the opponent's defence team with its
	/// equipment, enchants and guild item ranks, and match specific parameters (harvester,
	/// castle, ...) keyed by name.
	/// </summary>
	public class PlayerPvpBattle : RemoteModel
	{
		public PvpMatchType MatchType { get; set; }

		public int DungeonId { get; set; }

		/// <summary>
		/// Unix seconds at which the battle was entered.
		/// </summary>
		public int TimeEntered { get; set; }

		public bool Finished { get; set; }

		public Dictionary<string, object> BattleParams { get; set; }

		public string MatchPlayerId { get; set; }

		public string MatchPlayerName { get; set; }

		public string MatchPlayerGuildTag { get; set; }

		public int MatchPlayerVipLevel { get; set; }

		public List<DefenderHero> MatchPlayerHeroes { get; set; }

		public List<PlayerEquipment> MatchPlayerEquipment { get; set; }

		public List<PlayerItem> MatchPlayerEnchants { get; set; }

		public List<GuildItemRank> MatchPlayerGuildItemRanks { get; set; }

		[JsonIgnore]
		public string DisplayMatchPlayerName
		{
			get { return PlayerInfo.GetDisplayPlayerName(MatchPlayerGuildTag, MatchPlayerName); }
		}

		/// <summary>
		/// Entered and not finished yet, so it can be resumed.
		/// </summary>
		public bool IsActive()
		{
			return !Finished && TimeEntered > 0;
		}

		/// <summary>
		/// The player's cooldown and attempt counts for the dungeon's group, or null if there are
		/// none yet.
		/// </summary>
		public static DungeonCooldownInfo GetCooldownInfo(IStaticDungeon dungeon)
		{
			var dungeonList = RemoteDataModel.Instance.PlayerDungeonList;
			if (dungeon == null || dungeonList == null || dungeonList.CooldownInfo == null)
			{
				return null;
			}
			return dungeonList.CooldownInfo.FirstOrDefault(x => x.GroupId == dungeon.GroupId);
		}
	}
}
