/*
 * Forwards the settings popup's reset-player request to the injected ResetPlayerSignal, listening
 * only while the mediator is active between OnActivate and OnDeactivate, so taps are ignored while
 * deactivated.
 */
using mastermind.hol.common;
using mastermind.hol.main;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.popups
{
    public class SettingsPopupMediator : Mediator
    {
		[Inject]
		public StartSignal StartSignal { get; set; }

		[Inject]
		public SettingsPopupView View { get; set; }

		[Inject]
		public ResetPlayerSignal ResetPlayerSignal { get; set; }

		protected override void OnActivate()
		{
			base.OnActivate();
			View.ResetPlayerSignal.AddListener(OnResetPlayer);
		}
		
		protected override void OnDeactivate()
		{
			View.ResetPlayerSignal.RemoveListener(OnResetPlayer);
			base.OnDeactivate();
		}

		private void OnResetPlayer()
		{
			ResetPlayerSignal.Dispatch();
		}
    }
}
