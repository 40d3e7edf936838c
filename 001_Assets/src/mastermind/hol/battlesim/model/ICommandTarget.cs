using mastermind.core.util;

namespace mastermind.hol.battlesim.model
{
	/// <summary>
	/// Where a skill or effect is aimed: a character (following it as it moves) or a fixed point
	/// on the ground.
	/// </summary>
	public interface ICommandTarget
	{
		IBattleCharacter Character { get; }
		MMVector3 Position { get; }
		MMVector3 LocalProjectileOffset { get; }
		MMVector3 VfxPosition { get; }
	}

	/// <summary>
	/// A fixed point on the ground.
	/// </summary>
	public class CommandTarget : ICommandTarget
	{
		private readonly MMVector3 _position;

		public CommandTarget(MMVector3 position)
		{
			_position = position;
		}

		public virtual IBattleCharacter Character
		{
			get { return null; }
		}

		public virtual MMVector3 Position
		{
			get { return _position; }
		}

		public virtual MMVector3 LocalProjectileOffset
		{
			get { return MMVector3.zero; }
		}

		/// <summary>
		/// Effects are drawn at the point itself.
		/// </summary>
		public virtual MMVector3 VfxPosition
		{
			get { return Position; }
		}
	}

	/// <summary>
	/// A character; its position is read live, so a target that moves is followed.
	/// </summary>
	public class CharacterCommandTarget : CommandTarget
	{
		private readonly IBattleCharacter _character;

		public CharacterCommandTarget(IBattleCharacter character) : base(character.Position)
		{
			_character = character;
		}

		public override IBattleCharacter Character
		{
			get { return _character; }
		}

		public override MMVector3 Position
		{
			get { return _character.Position; }
		}

		public override MMVector3 LocalProjectileOffset
		{
			get { return _character.LocalProjectileOffset; }
		}

		/// <summary>
		/// Effects on a character are drawn at its middle.
		/// </summary>
		public override MMVector3 VfxPosition
		{
			get { return _character.Position + new MMVector3(0f, _character.Height * 0.5f, 0f); }
		}
	}
}
