using System.Collections.Generic;
using System.Linq;
using mastermind.hol.gamedata.models.battle;

namespace mastermind.hol.battlesim.model
{
	/// <summary>
	/// An affix as it sits on one character in battle, with the battle time it was put on.
	/// </summary>
	public class BattleAffix
	{
		public BattleAffix(LeveledAffix affix, IBattleCharacter owner, double startTime = 0)
		{
			Affix = affix;
			Owner = owner;
			StartTime = startTime;
		}

		public LeveledAffix Affix { get; private set; }

		public IBattleCharacter Owner { get; private set; }

		public double StartTime { get; private set; }

		public float StatValue
		{
			get { return Affix.StatValue; }
		}

		/// <summary>
		/// Affixes with a duration of double.MaxValue never run out.
		/// </summary>
		public bool IsExpired(double now)
		{
			double duration = Affix.DurationSeconds;
			return duration < double.MaxValue && now - StartTime >= duration;
		}
	}

	/// <summary>
	/// Affixes held together: all those on one character, or the copies of one static affix a
	/// hero gets from several pieces of gear, whose stat values add up.
	/// </summary>
	public class BattleAffixStack
	{
		private readonly List<BattleAffix> _battleAffixes = new List<BattleAffix>();

		public IEnumerable<BattleAffix> BattleAffixes
		{
			get { return _battleAffixes; }
		}

		public int Count
		{
			get { return _battleAffixes.Count; }
		}

		public float StatValue
		{
			get { return _battleAffixes.Sum(x => x.StatValue); }
		}

		public void Add(BattleAffix battleAffix)
		{
			_battleAffixes.Add(battleAffix);
		}

		public void RemoveExpired(double now)
		{
			_battleAffixes.RemoveAll(x => x.IsExpired(now));
		}

		public void Clear()
		{
			_battleAffixes.Clear();
		}
	}
}
