using System.Collections.Generic;

namespace mastermind.hol.gamedata.models.animation
{
	/// <summary>
	/// A character's animation file: its size and run speed, and its animations.
	/// </summary>
	public class AnimationCharacter
	{
		public string Name { get; set; }

		public float Height { get; set; }

		public float ScaledHeight { get; set; }

		public float ScaledRadius { get; set; }

		public float ProjectileOffset { get; set; }

		public float RunAnimationSpeed { get; set; }

		public List<CharacterAnimation> Animations { get; set; }
	}
}
