/*
 * Keeps the events list in step with the main event data and switches between the list and a
 * single event's league view. While active, it repopulates the list whenever the event manager
 * reports a change or the state-changed signal fires. The show-main-view signal hides the league
 * view and can scroll the list to one event.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.leaderboard;
using mastermind.hol.gamedata.models.leaderboard.view;
using mastermind.hol.gamedata.models.notifications;
using mastermind.hol.main;
using strange.extensions.mediation.impl;
using UnityEngine;

// ReSharper disable InconsistentNaming
namespace Assets.scripts.mastermind.hol.events
{
    public class EventsMediator : Mediator
    {
        [Inject]
        public EventsView View { get; set; }

        [Inject]
        public EventsMainEventStateChangedSignal EventsMainEventStateChangedSignal { get; set; }

        [Inject]
        public EventsShowMainViewSignal EventsShowMainViewSignal { get; set; }

        protected override void OnActivate()
        {
            base.OnActivate();
            PopulateMainEvents();
            // MainEventsChanged is a static event, so the handler must be removed in OnDeactivate
            // or the manager keeps calling into this mediator.
            MainEventManager.MainEventsChanged += OnMainEventsChanged;
            EventsMainEventStateChangedSignal.AddListener(OnMainEventStateChanged);
            EventsShowMainViewSignal.AddListener(OnShowMainView);
            // Opening the events screen clears the new-events notification.
            InAppNotificationManager.EventsNew.MarkAsSeen();
        }

        protected override void OnDeactivate()
        {
            base.OnDeactivate();
            MainEventManager.MainEventsChanged -= OnMainEventsChanged;
            EventsMainEventStateChangedSignal.RemoveListener(OnMainEventStateChanged);
            EventsShowMainViewSignal.RemoveListener(OnShowMainView);
        }

        private void OnShowMainView(IStaticLeaderboard obj)
        {
            ShowMainView();
            // A null leaderboard, as dispatched at startup, shows the list without scrolling.
            if (obj != null)
            {
                View.MainView.ScrollToItem(obj);
            }
        }

        private void OnMainEventsChanged()
        {
            PopulateMainEvents();
        }

        private void PopulateMainEvents()
        {
            List<IMainEventDisplayModel> mainEvents = MainEventManager.GetEvents();
            View.MainView.Populate<IMainEventDisplayModel>(mainEvents);
        }


        private void OnMainEventStateChanged()
        {
            PopulateMainEvents();
        }

        private void ShowMainView()
        {
            try
            {
                // Dispose detaches the league view from its event model before the view is hidden.
                // A NullReferenceException at any step here is logged, and the visibility changes
                // after that step are skipped.
                View.LeagueView.Dispose();
                View.LeagueView.gameObject.SetActive(false);
                View.MainView.gameObject.SetActive(true);
            }
            catch (System.NullReferenceException)
            {
                global::mastermind.core.util.Logger.Error("NullReferenceException on ShowMainView ");
            }
        }
    }
}
