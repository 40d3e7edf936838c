/*
 * Fills the upcoming limited dungeons popup with one row per locked group, using the group's last
 * dungeon, and shows the empty label when there are no groups.
 */
using System.Collections.Generic;
using System.Linq;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.dungeon;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.worldmap_limited.popups
{
    public class UpcomingLimitedPopupMediator : Mediator
    {
        [Inject]
        public UpcomingLimitedPopupView View { get; set; }

        [Inject]
        public IRemoteDataModel RemoteDataModel { get; set; }

        protected override void OnActivate()
        {
            base.OnActivate();

            List<List<IStaticDungeon>> lockedDungeons = StaticDungeon.LockedLimitedDungeons(RemoteDataModel.Player);
            // Takes the last dungeon of each group. For the groups [a1, a2] and [b1] the rows are
            // a2 and b1. An empty group would throw here.
            var staticDungeons = lockedDungeons.Select(x => x[x.Count - 1]);

            View.Populate(staticDungeons);
            View.NoLimitedDungeonsLabel.gameObject.SetActive(lockedDungeons.Count == 0);
        }
    }
}
