namespace mastermind.hol.gamedata.models.animation
{
	/// <summary>
	/// One entry of a character's animation file: the clip name, the key it is looked up by
	/// (an animation type key such as "idle", or a skill's animation name) and its length in
	/// seconds.
	/// </summary>
	public class CharacterAnimation : ICharacterAnimation
	{
		public string Name { get; set; }

		public string Type { get; set; }

		public float Length { get; set; }
	}
}
