/*
 * A Strange command that asks the injected manager to try linking the player.
 */
using strange.extensions.command.impl;

namespace Assets.scripts.mastermind.hol.gamecenter.controller
{
	public class TryLinkExistingPlayerCommand : Command
	{
		[Inject]
		public IMMThirdPartyLoginManager GameCenterManager { get; set; }

		public override void Execute()
		{
			GameCenterManager.LinkPlayer();
		}
	}
}
