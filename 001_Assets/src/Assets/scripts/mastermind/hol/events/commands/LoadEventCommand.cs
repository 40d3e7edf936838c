/*
 * Opens one event. It finds the EventsView under the context view, swaps the list for the league
 * view, fills that view with the dispatched event model and registers a back action.
 */
using strange.extensions.command.impl;
using strange.extensions.context.api;
using UnityEngine;
using mastermind.hol.widgets;
using Assets.scripts.mastermind.hol.nav;
using Assets.scripts.mastermind.hol.widgets;
using mastermind.hol.gamedata.models.leaderboard.view;
using mastermind.hol.main;

namespace Assets.scripts.mastermind.hol.events.commands
{
    public class LoadEventCommand : Command
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject ContextView { get; set; }

        [Inject]
        public IMainEventDisplayModel EventModel { get; set; }

        [Inject]
        public BackButtonNavSignal BackButtonNavSignal { get; set; }

        [Inject]
        public LoadEventsSignal LoadEventsSignal { get; set; } 

        public override void Execute()
        {

            // Requires an EventsView somewhere under the context view; if there is none, the
            // lookup returns null and the next line throws.
            var eventview = ContextView.GetComponentInChildren<EventsView>();
            eventview.MainView.gameObject.SetActive(false);
            eventview.LeagueView.gameObject.SetActive(true);
            eventview.LeagueView.Populate(EventModel);

            // The back action re-dispatches LoadEventsSignal with this event's leaderboard, so the
            // events screen reloads with that leaderboard in its start parameters.
            BackButtonNavSignal.Dispatch(new BackButtonNav()
            {
                Name = "LoadEventSignal",
                Action = () => { LoadEventsSignal.Dispatch(new LoadEventsSignalParams(){ StaticLeaderboard = EventModel.StaticLeaderboard}); }
            });
        }
    }
}
