/*
 * Connects an event cell to the rest of the app. State changes found by the cell's timer are
 * forwarded on the global state changed signal. A tap clears the new marker and opens the event
 * unless it is locked.
 */
using mastermind.hol.gamedata.models.leaderboard.view;
using mastermind.hol.gamedata.models.notifications;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.events.main
{
    class EventsMainCellMediator : Mediator
    {
        [Inject]
        public EventsMainCellView View { get; set; }

        [Inject]
        public LoadEventSignal LoadEventSignal { get; set; }

        [Inject]
        public EventsMainEventStateChangedSignal EventsMainEventStateChangedSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            // The cell raises this from its once-per-second check when the model's state has
            // changed.
            View.EventStateChangedSignal.AddListener(OnEventStateChanged);
            EventDelegate.Add(View.Button.onClick, OnButtonClick);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            View.EventStateChangedSignal.RemoveListener(OnEventStateChanged);
            EventDelegate.Remove(View.Button.onClick, OnButtonClick);
        }

        void OnEventStateChanged()
        {
            EventsMainEventStateChangedSignal.Dispatch();
        }

        void OnButtonClick()
        {
            View.NewLabel.SetActive(false);
            // Called without the event model, right after the cell's own new label is hidden.
            InAppNotificationManager.EventsNew.MarkAsSeen();
            // View.State is the state cached by the cell's last SetStateBasedUI, so a locked cell
            // marks as seen but doesn't load.
            if (View.State != MainEventState.Locked)
            {
                LoadEventSignal.Dispatch(View.MainEventModel);
            }
        }
    }
}
