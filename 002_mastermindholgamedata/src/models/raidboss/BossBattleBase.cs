using System.Collections.Generic;
using System.Linq;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.models.raidboss
{
	/// <summary>
	/// A battle of a boss dungeon (guild raid or personal boss) whose monsters keep the damage
	/// dealt across attempts; it is won once the tracked health is used up.
	/// </summary>
	public class BossBattleBase : RemoteModel
	{
		public int UniqueId { get; set; }

		public int BattleNum { get; set; }

		public int StaticBattleCategoryId { get; set; }

		public List<RaidBossMonster> Monsters { get; set; }

		[JsonIgnore]
		public IStaticBattleCategory StaticBattleCategory
		{
			get { return StaticDataModel.Instance.Get<IStaticBattleCategory>(StaticBattleCategoryId); }
		}

		/// <summary>
		/// The monsters whose health carries over: those marked to track health, or all of them
		/// when none is.
		/// </summary>
		private IEnumerable<RaidBossMonster> TrackedMonsters()
		{
			var monsters = Monsters ?? new List<RaidBossMonster>();
			var tracked = monsters.Where(m => m.StaticMonster != null && m.StaticMonster.TrackHealth).ToList();
			return tracked.Count > 0 ? tracked : monsters;
		}

		public int SumHealth()
		{
			return TrackedMonsters().Sum(m => m.StaticMonster != null ? m.StaticMonster.Health : 0);
		}

		public long SumDamage()
		{
			return TrackedMonsters().Sum(m => m.Damage);
		}

		public bool IsComplete()
		{
			int health = SumHealth();
			return health > 0 && SumDamage() >= health;
		}
	}
}
