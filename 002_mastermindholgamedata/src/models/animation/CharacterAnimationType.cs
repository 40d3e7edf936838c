namespace mastermind.hol.gamedata.models.animation
{
	/// <summary>
	/// The animations every character has; their keys ("idle", "cast_loop" ...) are the type
	/// names in snake_case.
	/// </summary>
	public enum CharacterAnimationType
	{
		Idle,
		Run,
		Death,
		CastLoop,
		Knockback,
	}
}
