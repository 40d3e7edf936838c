/*
 * A Strange command that starts third-party login through the injected manager's Login.
 */
using strange.extensions.command.impl;

namespace Assets.scripts.mastermind.hol.gamecenter.controller
{
	public class LoginGameCenterCommand : Command
	{
		[Inject]
		public IMMThirdPartyLoginManager GameCenterManager { get; set; }

		public override void Execute()
		{
			GameCenterManager.Login();
		}
	}
}
