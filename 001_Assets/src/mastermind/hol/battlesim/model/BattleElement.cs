namespace mastermind.hol.battlesim.model
{
	/// <summary>
	/// Names of the battle scene's parts, used as injection names and (Ground) as a scene tag.
	/// </summary>
	public enum BattleElement
	{
		BattleLoadingView,
		BattleResumingView,
		BattleStartView,
		BattleHudView,
		BattleCameraView,
		Ground
	}
}
