/*
 * Plays the UI music sound set in the static game properties when executed.
 */
namespace mastermind.hol.nav
{
	using gamedata.models.property;
	using main;
	using strange.extensions.command.impl;

	public class PlayUIMusicCommand : Command
	{
		public override void Execute()
		{
			SfxManager.PlayMusic(StaticGameProp.UiMusicSfx, false);
		}
	}
}
