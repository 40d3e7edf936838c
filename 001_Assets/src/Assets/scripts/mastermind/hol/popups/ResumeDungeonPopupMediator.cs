/*
 * Turns the resume-dungeon popup's two buttons into game signals: the mediator listens to the
 * view's Continue and Quit signals, closes every popup on either tap, and dispatches
 * ResumeDungeonSignal or DontResumeDungeonSignal with the view's game mode.
 */
using mastermind.core.util;
using mastermind.hol.battlesim.model;
using mastermind.hol.main;
using strange.extensions.mediation.impl;
using Assets.scripts.mastermind.hol.battle.model;
using Assets.scripts.mastermind.hol.common;
namespace Assets.scripts.mastermind.hol.popups
{
    public class ResumeDungeonPopupMediator : Mediator
    {
		[Inject]
		public ResumeDungeonPopupView View { get; set; }

		[Inject]
		public ResumeDungeonSignal ResumeDungeonSignal { get; set; }

        [Inject]
        public DontResumeDungeonSignal DontResumeDungeonSignal { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }


		public override void OnRegister ()
		{
			base.OnRegister();

			View.ContinueTappedSignal.AddListener(OnContinueTapped);
			View.QuitTappedSignal.AddListener(OnQuitTapped);
		}
		
		public override void OnRemove()
		{
			RemoveListeners();
			base.OnRemove();
		}


        private void OnQuitTapped()
        {
            // Listeners are removed before anything else so a repeated tap cannot dispatch twice.
            RemoveListeners();
            PopupManager.DismissAllPopups();
            // The reload comes before the dispatch so QuitDungeonParams is built from the
            // persistent data as just loaded.
            PersistentDungeonData.Instance.LoadPersistentSettingsJson(null, false);

            DontResumeDungeonSignal.Dispatch(View.GameMode, new QuitDungeonParams(PersistentDungeonData.Instance));
        }

		private void OnContinueTapped()
		{
			Logger.Log("Resume Dungeon Continue Tapped");
			RemoveListeners();
            PopupManager.DismissAllPopups();
			ResumeDungeonSignal.Dispatch(View.GameMode);
		}

		private void RemoveListeners()
		{
			View.ContinueTappedSignal.RemoveListener(OnContinueTapped);
			View.QuitTappedSignal.RemoveListener(OnQuitTapped);
		}
	}
}
