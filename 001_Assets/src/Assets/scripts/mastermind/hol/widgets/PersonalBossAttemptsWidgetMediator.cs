/*
 * Specialises the dungeon-attempts mediator for the personal boss widget by returning the injected
 * view as the base view and by supplying the personal boss message key and the reset-timer error
 * key.
 */
using mastermind.hol.common;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.widgets
{
	public class PersonalBossAttemptsWidgetMediator : DungeonAttemptsWidgetMediator {

		[Inject]
		public PersonalBossAttemptsWidget View { get; set; }

		protected override DungeonAttemptsWidget BaseView {
			get { return View; }
		}

		protected override string AddAttemptsMsg {
			get { return "ADD_PERSONAL_BOSS_ATTEMPTS_MSG"; }
		}
		
		protected override string ResetTimerErrorCode {
			get { return "PERSONAL_BOSS_ATTEMPTS_RESET_TIMER"; }
		}
	}
}
