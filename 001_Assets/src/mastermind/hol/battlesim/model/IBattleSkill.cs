using mastermind.hol.gamedata.models.battle;

namespace mastermind.hol.battlesim.model
{
	/// <summary>
	/// One skill of a fighter in battle: its leveled static skill plus the cooldown, startup delay
	/// and cast state it has in this battle.
	/// </summary>
	public interface IBattleSkill
	{
		IBattleCharacter Caster { get; }
		LeveledSkill Skill { get; }
		bool IsSilencedView { get; }
		bool IsCasting { get; }
		bool IsMoving { get; }
		float ManaCostView { get; }
		float ManaCost();
		double LastCastTime { get; }
		double ChannelDurationOffset { get; }
		double CastTimeSecondsRemaining();
		bool IsDisabled();
		bool IsCooldownActive();
		bool IsStartupDelayActive();
		double CastTimeSeconds();
		double CooldownSeconds();
		double CooldownSecondsRemaining();
		double StartupDelaySecondsRemaining();
		double StartupDelaySeconds();
		double GlobalCooldownSeconds();
		float CastTimeScalarStatView { get; }
	}
}
