/*
 * Plays the battle music sound set in the static game properties when the command executes.
 */
namespace mastermind.hol.nav
{
	using gamedata.models.property;
	using main;
	using strange.extensions.command.impl;
	
	public class PlayBattleMusicCommand : Command
	{
		public override void Execute()
		{
			SfxManager.PlayMusic(StaticGameProp.BattleMusicSfx, false);
		}
	}
}
