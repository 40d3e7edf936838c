/*
 * Keeps the rewards popup in step with the player's reward list. It subscribes to the remote data
 * model's change event while registered. On each change it repopulates the view with the current
 * list.
 */
using System.ComponentModel;
using Assets.scripts.mastermind.hol.common.view;
using mastermind.gamedata.models.castles;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.castles;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.worldmap_castle.popups
{
    public class CastleRewardsPopupMediator : Mediator
    {
        [Inject] public CastleRewardsPopupView View { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            // The view is filled only when the event fires. Nothing fills it here at registration.
            RemoteDataModel.Instance.KohPlayerRewardListChanged += OnKohPlayerRewardListChanged;
        }

        public override void OnRemove()
        {
            base.OnRemove();
            RemoteDataModel.Instance.KohPlayerRewardListChanged -= OnKohPlayerRewardListChanged;
        }

        private void OnKohPlayerRewardListChanged(object sender, PropertyChangedEventArgs e)
        {
            // The full current list is re-read on every change, so the view always shows the
            // latest rewards and never applies a diff.
            View.Populate(RemoteDataModel.Instance.KohPlayerRewardList.PlayerRewards);
        }
    }
}
