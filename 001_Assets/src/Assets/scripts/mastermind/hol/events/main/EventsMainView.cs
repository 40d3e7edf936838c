/*
 * Scrolls the main events list to the active event that belongs to a given static leaderboard.
 */
using Assets.scripts.mastermind.UI;
using mastermind.hol.gamedata.models.leaderboard;
using mastermind.hol.gamedata.models.leaderboard.view;

namespace Assets.scripts.mastermind.hol.events.main
{
    public class EventsMainView : GenericScrollView<EventsMainCellView, IMainEventDisplayModel>
    {
        public void ScrollToItem(IStaticLeaderboard staticLeaderboard)
        {
            foreach (var view in CellViews)
            {
                // Only Active events with a matching leaderboard id count. If more than one cell
                // matches, each is scrolled to in turn, and the last one wins.
                if (view.MainEventModel.State == MainEventState.Active && view.MainEventModel.StaticLeaderboardId == staticLeaderboard.Id)
                {
                    ScrollToItem(view.MainEventModel);
                }
            }
        }
    }
}
