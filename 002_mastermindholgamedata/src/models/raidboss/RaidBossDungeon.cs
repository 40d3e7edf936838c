using System.Collections.Generic;
using System.Linq;
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.models.raidboss
{
	/// <summary>
	/// The guild's raid on a boss dungeon: who started it and when (unix seconds), at which
	/// difficulty, its battles, what each member contributed and the rewards earned.
	/// </summary>
	public class RaidBossDungeon : RemoteModel
	{
		public int UniqueId { get; set; }

		public int StaticId { get; set; }

		public int RaidBossDifficultyId { get; set; }

		public string RaiderPlayerId { get; set; }

		public int TimeActivated { get; set; }

		public int TimeRaidStarted { get; set; }

		public List<RaidBossBattle> Battles { get; set; }

		public List<DamageContribution> DamageContributions { get; set; }

		public List<BattleReward> BattleRewards { get; set; }

		[JsonIgnore]
		public IStaticDungeon StaticDungeon
		{
			get { return StaticDataModel.Instance.Get<IStaticDungeon>(StaticId); }
		}

		/// <summary>
		/// Started by the given player, not past its difficulty's duration, and with a battle
		/// left to win.
		/// </summary>
		public bool IsActiveFor(string playerId)
		{
			if (string.IsNullOrEmpty(RaiderPlayerId) || RaiderPlayerId != playerId || Battles == null)
			{
				return false;
			}
			var difficulty = StaticDataModel.Instance.Get<IStaticRaidBossDifficulty>(RaidBossDifficultyId);
			if (difficulty != null && MmDateTime.Now.UnixTime >= TimeRaidStarted + difficulty.DurationSeconds)
			{
				return false;
			}
			return Battles.Any(b => !b.IsComplete());
		}
	}
}
