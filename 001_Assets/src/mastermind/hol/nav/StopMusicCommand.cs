/*
 * Stops whatever music SfxManager is playing when the command executes.
 */
namespace mastermind.hol.nav
{
	using main;
	using strange.extensions.command.impl;
	
	public class StopMusicCommand : Command
	{
		public override void Execute()
		{
			SfxManager.StopMusic(false);
		}
	}
}
