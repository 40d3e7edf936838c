/*
 * Runs when the events scene starts. It first shows the event list; if the start parameters name a
 * leaderboard, it then opens the matching event's league view through LoadEventSignal.
 */
using mastermind.hol.common;
using mastermind.hol.gamedata.models.leaderboard.view;
using mastermind.hol.main;
using strange.extensions.command.impl;
using System.Linq;

namespace Assets.scripts.mastermind.hol.events.commands
{
    public class EventsStartupCommand : Command
    {
        [Inject]
        public StartSignalParams StartSignalParams {get; set; }

        [Inject]
        public LoadEventSignal LoadEventSignal { get; set; }

        [Inject]
        public EventsShowMainViewSignal EventsShowMainViewSignal { get; set; }

        public override void Execute()
        {
            // The start parameters must be LoadEventsSignalParams, because the cast throws for any
            // other type.
            var leaderboard = ((LoadEventsSignalParams) StartSignalParams).StaticLeaderboard;

            EventsShowMainViewSignal.Dispatch(null);

            if (leaderboard != null)
            {
                // If no listed event has this leaderboard id, the list stays shown.
                var eventModel = MainEventManager.GetEvents().FirstOrDefault(x => x.StaticLeaderboardId == leaderboard.Id);

                if (eventModel != null)
                {
                    LoadEventSignal.Dispatch(eventModel);
                }
            }
        }
    }
}
