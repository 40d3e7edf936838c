/*
 * Throttles PvP report fetches. Execute asks the server for reports only when more than
 * StaticGameProp.PvpReportsPingFrequencySeconds have passed since the last request; otherwise it
 * calls the injected OnComplete callback straight away.
 */
using System;
using System.Collections.Generic;
using Assets.scripts.mastermind.hol.net.player;
using mastermind.gamedata.models.common;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.gamedata.net;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;

namespace Assets.scripts.mastermind.hol.pvp.commands
{
	public class GetPvpReportsSignal : Signal<Action>
	{}

	public class GetPvpReportsCommand : Command
	{
		/// <summary>
		/// This is static, so every command instance shares the throttle. Starting a day back lets
		/// the first Execute fetch unless the frequency is longer than a day.
		/// </summary>
		private static DateTime _lastTime = DateTime.Now.AddDays(-1);

		[Inject] public Action OnComplete { get; set; }


		public override void Execute()
		{
			if ((DateTime.Now - _lastTime).TotalSeconds > StaticGameProp.PvpReportsPingFrequencySeconds)
			{
				_lastTime = DateTime.Now;
				new GetPvpReportsServerCommand(OnServerCommandComplete).StartRequest();
			}
			else
			{
				// Don't get the reports, but we still want to recalculate the bottom bar stat now
				OnComplete();
			}
		}

		private void OnServerCommandComplete(bool success, List<IRemoteModel> serverresultobjects, FlashInfo flashinfo)
		{
			// A failed request leaves OnComplete uncalled.
			if (success)
			{
				OnComplete();
			}
		}
	}
}
