namespace mastermind.hol.battlesim.model
{
	public enum UserActionCommandType
	{
		SelectHero,
		SelectAutoAttackTarget,
		SelectAutoBattle
	}

	/// <summary>
	/// A choice the player makes that does not itself act in the battle: which hero leads, which
	/// enemy that hero attacks, or turning on autobattle. Queued and applied on the next step.
	/// </summary>
	public class UserActionCommandModel
	{
		public UserActionCommandType Type { get; set; }

		public int BattleCharacterId { get; set; }

		public static UserActionCommandModel SelectHero(int battleCharacterId)
		{
			return new UserActionCommandModel { Type = UserActionCommandType.SelectHero, BattleCharacterId = battleCharacterId };
		}

		public static UserActionCommandModel SelectAutoAttackTarget(int battleCharacterId)
		{
			return new UserActionCommandModel { Type = UserActionCommandType.SelectAutoAttackTarget, BattleCharacterId = battleCharacterId };
		}

		public static UserActionCommandModel SelectAutoBattle()
		{
			return new UserActionCommandModel { Type = UserActionCommandType.SelectAutoBattle };
		}
	}
}
