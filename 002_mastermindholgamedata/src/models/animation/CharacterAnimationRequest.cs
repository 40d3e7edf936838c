using System;

namespace mastermind.hol.gamedata.models.animation
{
	/// <summary>
	/// A battle character asking its view to play an animation: which one (Name), how urgently
	/// (Priority), how fast, and the id that later stops it.
	/// </summary>
	public class CharacterAnimationRequest
	{
		public uint AnimationId { get; set; }

		public string Name { get; set; }

		public int Priority { get; set; }

		public Func<float> AnimationSpeed { get; set; }
	}
}
