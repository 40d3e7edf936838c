/*
 * A Strange command that, when executed, calls Startup on the injected tutorial controller.
 */
namespace Assets.scripts.mastermind.hol.tutorial
{
	using strange.extensions.command.impl;

	public class TutorialStartupCommand : Command
	{
		[Inject]
		public ITutorialController TutorialController { get; set; }

		public override void Execute()
		{
			this.TutorialController.Startup();
		}
	}
}
