/*
 * Holds the serialized scene references for the castle map HUD. The castle mediator reads them: it
 * initializes NodeView with the camera found on CameraView, wires the three buttons, registers
 * both notification views and fills the labels.
 */
using Assets.scripts.mastermind.hol.notifications;
using Assets.scripts.mastermind.hol.worldmap.common;
using mastermind.hol.worldmap_castle.views;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.worldmap_castle
{
    public class WorldMapCastleView : View
    {
        #region Serialized Properties

        [SerializeField] public WorldMapCameraView CameraView;
        [SerializeField] public WorldMapCastleNodeContainerView NodeView;

        /// <summary>
        /// Shown only when the castle type is Guild, which the mediator checks again on each HUD
        /// update.
        /// </summary>
        [SerializeField] public UIButton RankingsButton;
        [SerializeField] public UIButton ReportsButton;
        [SerializeField] public InAppNotificationView NewReportNotification;

        [SerializeField] public UIButton RewardsButton;
        [SerializeField] public InAppNotificationView NewRewardsNotification;

        [SerializeField] public UILabel RewardRateLabel;
        [SerializeField] public UISprite RewardIcon;

        [SerializeField] public UILabel CastlesOwnedLabel;
        [SerializeField] public UILabel WorldMapLocationLabel;
        [SerializeField] public UILabel LimitedTimeLabel;

        /// <summary>
        /// Passed to the base mediator through its ViewVignette override.
        /// </summary>
        [SerializeField] public GameObject VignetteTexture;

        #endregion
    }
}
