/*
 * Links a reward row's claim button to a server request that claims the reward named by the row.
 */
using Assets.scripts.mastermind.hol.net;
using Assets.scripts.mastermind.hol.net.player;
using mastermind.hol.gamedata.models;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.worldmap_castle.popups
{
    internal class CastleRewardsPopupCellMediator : Mediator
    {
        [Inject] public CastleRewardsPopupCellView View { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            // The handler is added on register and removed on remove, so a recycled or destroyed
            // row keeps no stale click handler.
            EventDelegate.Add(View.ClaimButton.onClick, OnClaimClick);
        }

        public override void OnRemove()
        {
            EventDelegate.Remove(View.ClaimButton.onClick, OnClaimClick);
            base.OnRemove();
        }

        private void OnClaimClick()
        {
            // The request uses the reward's Name as its key. It passes null for the first
            // argument.
            new ClaimKohRewardServerCommand(null, View.KohPlayerReward.Name).StartRequest();
        }
    }
}
