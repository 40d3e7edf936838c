/*
 * Mediates a single daily-reward widget. It listens for the view's claim tap. On a tap outside any
 * active tutorial, it plays the goal's claim effect at the widget's position, then dispatches the
 * claim for the goal's static definition.
 */
using System.Collections.Generic;
using Assets.scripts.mastermind.hol.events;
using Assets.scripts.mastermind.hol.main;
using Assets.scripts.mastermind.hol.tutorial;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.main;
using mastermind.UI;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.home
{
    public class DailyRewardMediator : Mediator
    {
        [Inject] public ClaimGoalRewardSignal ClaimGoalRewardSignal { get; set; }
        [Inject] public DailyRewardView View { get; set; }
        [Inject] public PlayUiVfxSignal PlayUiVfxSignal { get; set; }
        [Inject] public ITutorialController TutorialController { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            View.ClaimTapped.AddListener(OnClaimTapped);
        }

        public override void OnRemove()
        {
            // Mirrors the subscription made in OnRegister, so the view stops calling this mediator
            // once it is removed.
            View.ClaimTapped.RemoveListener(OnClaimTapped);
            base.OnRemove();
        }

        private void OnClaimTapped(PlayerGoal playerGoal)
        {
			// Taps are ignored entirely while a tutorial is active, so neither the effect nor the
			// claim happens.
			if (TutorialController.HasActiveTutorial)
				return;

            // Converts the widget's world position to screen space using the camera that renders
            // its layer. The next line maps that back to world space using the camera for the app
            // pool container's layer, so the effect lines up with the widget in that other
            // camera's space.
            var localPosition = NGUITools.FindCameraForLayer(gameObject.layer).WorldToScreenPoint(gameObject.transform.position);
            var mmCameraPosition = NGUITools.FindCameraForLayer(MainContext.AppPoolContainer.gameObject.layer).ScreenToWorldPoint(localPosition);
            PlayUiVfxSignal.Dispatch(playerGoal.StaticGoal.HomeIconClaimVfx.Id, new List<UIFxConfig>
            {
                new UIFxConfig
                {
                    // The start and destination are the same point, so the effect stays in place
                    // for its one-second duration.
                    Duration = 1.0f,
                    StaticSfxId = playerGoal.StaticGoal.HomeIconClaimSfx.Id,
                    ScreenPositionStart = mmCameraPosition,
                    ScreenPositionDestination = mmCameraPosition
                }
            });
            // The claim is dispatched after the effect is started.
            ClaimGoalRewardSignal.Dispatch(playerGoal.StaticGoal);
        }
    }
}
