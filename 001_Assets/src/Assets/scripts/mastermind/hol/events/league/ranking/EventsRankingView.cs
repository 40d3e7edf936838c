/*
 * Fills the leaderboard list from the event's rankings, one cell per MainEventLeaderboardRank.
 */
using Assets.Plugins.mastermind.gamedata.models.leaderboard.view;
using Assets.scripts.mastermind.UI;
using mastermind.hol.gamedata.models.leaderboard.view;

namespace Assets.scripts.mastermind.hol.events.league.ranking
{
    public class EventsRankingView : GenericScrollView<EventsRankingCellView, MainEventLeaderboardRank>
    {
        public void Populate(IMainEventDisplayModel mainEvent)
        {
            Populate(mainEvent.Rankings);
        }
    }
}
