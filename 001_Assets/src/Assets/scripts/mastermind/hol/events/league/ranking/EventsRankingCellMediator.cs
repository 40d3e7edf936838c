/*
 * Handles taps on a leaderboard cell. A normal row opens player or guild info, chosen by the
 * leaderboard's entity type. A page button row asks the server for the next or previous page. The
 * cell view keeps the page, item and static leaderboard that it got when it was populated.
 */
using Assets.Plugins.mastermind.gamedata.models.leaderboard.view;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.net;
using Assets.scripts.mastermind.hol.popups;
using Assets.scripts.mastermind.hol.popups.playerinfo;
using mastermind.hol.gamedata.models.leaderboard;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.events.league.ranking
{
    public class EventsRankingCellMediator : Mediator
    {
        [Inject]
        public EventsRankingCellView View { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }
        
        public override void OnRegister()
        {
            base.OnRegister();
            // Both buttons are hooked up for every cell; which one is visible depends on the row
            // type set by the view.
            EventDelegate.Add(View.Button.onClick, OnViewClick);
            EventDelegate.Add(View.GetNextPageButton.onClick, OnGetNextPageClick);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            EventDelegate.Remove(View.Button.onClick, OnViewClick);
            EventDelegate.Remove(View.GetNextPageButton.onClick, OnGetNextPageClick);
        }

        void OnGetNextPageClick()
        {
            // Example: on page 3, a Next row requests page 4; any other display type requests page
            // 2. Only the request is started here; the response is handled outside this mediator.
            var leaderBoardGetPageServerCommand =
                new LeaderboardGetPageServerCommand(null, View.LeaderboardPage.LbName, View.LeaderboardPage.PageNumber +
                    (View.DisplayType == LbDisplayRankType.Next ? 1 : -1));
            leaderBoardGetPageServerCommand.StartRequest();
        }

        void OnViewClick()
        {
            // LeaderboardItem is set only for normal rows, which are the rows that show this
            // content.
            var entity = View.StaticLeaderboard.Entity;
            // Entity types other than Player and Guild open nothing.
            if (entity == LeaderboardEntity.Player)
            {
                var view = PopupManager.LoadPopup<PlayerInfoPopupView>(Popups.PlayerInfo);
                view.Populate(View.LeaderboardItem);
            }
            else if (entity == LeaderboardEntity.Guild)
            {
                var view = PopupManager.LoadPopup<GuildInfoPopupView>(Popups.GuildInfoPopupView);
                // The guild popup gets the display name and id instead of the whole item.
                view.Populate(View.LeaderboardItem.DisplayEntityName, View.LeaderboardItem.Id);
            }
        }
    }
}
