/*
 * Startup command that LoaderContext binds to StartSignal; its Execute does nothing.
 */
using strange.extensions.command.impl;

namespace Assets.scripts.mastermind.hol.loader
{
   	public class LoaderStartupCommand : Command
	{
		public LoaderStartupCommand() { }
       
		public override void Execute()
        {
		}
	}
}
