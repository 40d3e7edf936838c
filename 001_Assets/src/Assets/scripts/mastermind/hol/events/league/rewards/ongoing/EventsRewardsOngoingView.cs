/*
 * Lists every reward tier of a running event and scrolls back to the top each time it is
 * populated.
 */
using Assets.scripts.mastermind.UI;
using mastermind.hol.gamedata.models.leaderboard.view;

namespace Assets.scripts.mastermind.hol.events.league.rewards.ongoing
{
    public class EventsRewardsOngoingView : GenericScrollView<EventsRewardsOngoingCellView, IMainEventReward>
    {
        public void Populate(IMainEventDisplayModel mainEvent)
        {
            Populate(mainEvent.AllRewards);
            // Runs on every populate, not only when the event changes.
            ScrollView.ResetPosition();
        }
    }
}
