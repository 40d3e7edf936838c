/*
 * Binds the dungeon-attempts mediator to the harvester widget. It returns the injected view as the
 * base view and supplies the harvester message key and the reset-timer error key.
 */
using mastermind.hol.common;
using mastermind.hol.gamedata.models.dungeon;
using strange.extensions.mediation.impl;

namespace mastermind.hol.widgets {
	public class HarvesterAttemptsMediator : Assets.scripts.mastermind.hol.widgets.DungeonAttemptsWidgetMediator {

		[Inject]
		public HarvesterAttemptsWidget View { get; set; }

		protected override Assets.scripts.mastermind.hol.widgets.DungeonAttemptsWidget BaseView {
			get { return View; }
		}

		protected override string AddAttemptsMsg {
			get { return "ADD_HARVESTER_ATTEMPTS_MSG"; }
		}
		
		protected override string ResetTimerErrorCode {
			get { return "HARVESTER_ATTEMPTS_RESET_TIMER"; }
		}
	}
}
