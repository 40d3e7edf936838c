using mastermind.core.util;

namespace mastermind.hol.battlesim.model
{
	public enum UserInputCommandType
	{
		Move,
		UseSkill
	}

	/// <summary>
	/// An order to the selected hero: move to a point, or use a skill on a character
	/// (BattleCharacterId above zero) or on a point. Queued and carried out on the next step.
	/// </summary>
	public class UserInputCommandModel
	{
		public UserInputCommandType Type { get; set; }

		public MMVector3 Position { get; set; }

		public int SkillId { get; set; }

		public int BattleCharacterId { get; set; }

		public int CasterId { get; set; }

		public static UserInputCommandModel Move(MMVector3 position)
		{
			return new UserInputCommandModel { Type = UserInputCommandType.Move, Position = position };
		}

		public static UserInputCommandModel UseSkill(IBattleSkill skill, ICommandTarget target)
		{
			return new UserInputCommandModel
			{
				Type = UserInputCommandType.UseSkill,
				SkillId = skill.Skill.StaticId,
				CasterId = skill.Caster.BattleCharacterID,
				BattleCharacterId = target.Character != null ? target.Character.BattleCharacterID : 0,
				Position = target.Position
			};
		}
	}
}
