using strange.extensions.command.impl;
using strange.extensions.context.api;
using UnityEngine;
using privevel.hol.widgets;
using Assets.scripts.privevel.hol.nav;
using Assets.scripts.privevel.hol.widgets;
using privevel.frontend.scenes;
using privevel.hol.gamedata.models.leaderboard.view;
using privevel.hol.main;

namespace Assets.scripts.privevel.hol.events.commands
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

            // Assumes an EventsView sits under the context view; a null here throws.
            var eventview = ContextView.GetComponentInChildren<EventsView>();
            eventview.MainView.gameObject.SetActive(false);
            eventview.LeagueView.gameObject.SetActive(true);
            // The league view is activated before it is populated, so its OnEnable timer coroutine
            // is already running.
            eventview.LeagueView.Populate(EventModel);

            // Back navigation reloads the events scene for this event's leaderboard, so the
            // startup command reopens the same event.
            BackButtonNavSignal.Dispatch(new BackButtonNav()
            {
                Name = "LoadEventSignal",
                Action = () => { LoadEventsSignal.Dispatch(new LoadEventsSignalParams(){ StaticLeaderboard = EventModel.StaticLeaderboard}); }
            });
        }
    }
}
