namespace mastermind.hol.gamedata.models.animation
{
	/// <summary>
	/// One animation clip of a character, played by its name.
	/// </summary>
	public interface ICharacterAnimation
	{
		string Name { get; }
	}
}
