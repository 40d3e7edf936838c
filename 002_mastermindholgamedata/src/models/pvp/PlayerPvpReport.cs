using System;
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.gamedata.models.castles;
using mastermind.gamedata.models.harvester;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.player;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.models.pvp
{
	/// <summary>
	/// A report of another player attacking the player (a harvester raid or a castle attack),
	/// with match specific parameters keyed by name.
	/// </summary>
	public class PlayerPvpReport : RemoteModel
	{
		public int UniqueId { get; set; }

		public PvpMatchType MatchType { get; set; }

		public string AttackerPlayerId { get; set; }

		public string AttackerName { get; set; }

		public string AttackerGuildTag { get; set; }

		public int AttackerTeamPower { get; set; }

		/// <summary>
		/// True when the player (the defender) won.
		/// </summary>
		public bool Won { get; set; }

		public bool Revenged { get; set; }

		public DateTime TimeCreated { get; set; }

		public Dictionary<string, object> BattleParams { get; set; }

		[JsonIgnore]
		public string DisplayAttackerName
		{
			get { return PlayerInfo.GetDisplayPlayerName(AttackerGuildTag, AttackerName); }
		}

		/// <summary>
		/// The name (id) of the king-of-the-hill event the castle battle belonged to.
		/// </summary>
		public string GetKohName()
		{
			object name = DictionaryUtil.Get(BattleParams, "koh_name", null);
			return name != null ? name.ToString() : null;
		}

		/// <summary>
		/// The fraction of the harvest the attacker stole, 0 when nothing was taken.
		/// </summary>
		public float GetPercentageStolen()
		{
			return Convert.ToSingle(DictionaryUtil.Get<string, object>(BattleParams, "percentage_stolen", 0f));
		}

		public IStaticHarvester GetStaticHarvester()
		{
			int id = Convert.ToInt32(DictionaryUtil.Get<string, object>(BattleParams, "harvester_id", 0));
			return StaticDataModel.Instance.Get<IStaticHarvester>(id);
		}

		public IStaticKohCastle GetStaticKohCastle()
		{
			int id = Convert.ToInt32(DictionaryUtil.Get<string, object>(BattleParams, "castle_id", 0));
			return StaticDataModel.Instance.Get<IStaticKohCastle>(id);
		}
	}
}
