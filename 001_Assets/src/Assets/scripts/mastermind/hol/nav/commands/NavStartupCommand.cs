/*
 * Command bound to StartSignal in NavContext; Execute has an empty body, so it runs no work.
 */
using UnityEngine;
using mastermind.hol.main;
using strange.extensions.command.impl;
using Assets.scripts.mastermind.hol.common;

namespace Assets.scripts.mastermind.hol.nav.commands
{
	public class NavStartupCommand : Command
	{
		public NavStartupCommand()
		{
		}

		public override void Execute()
		{
			
		}
	}
}
