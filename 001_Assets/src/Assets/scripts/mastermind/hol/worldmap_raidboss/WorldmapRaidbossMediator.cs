/*
 * Drives the raid boss world map screen. On register it sets up the node camera and the rewards
 * notification, hooks the expiry signal and both buttons, and listens for refresh-node requests.
 * While active it also follows RaidBossManager changes. Both paths redraw the view from the
 * manager's current Model. On dungeon expiry it closes the details overlay and requests fresh raid
 * boss info.
 */
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.notifications;
using mastermind.hol.main;
using mastermind.hol.popups;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.worldmap.common;
using Assets.scripts.mastermind.hol.worldmap_raidboss.common;
using Assets.scripts.mastermind.hol.worldmap_raidboss.models;
using Assets.scripts.mastermind.hol.worldmap_raidboss.popups;
using Assets.scripts.mastermind.hol.worldmap_raidboss.views;
using UnityEngine;
using WorldmapRaidbossDetailsView = Assets.scripts.mastermind.hol.worldmap_raidboss.views.WorldmapRaidbossDetailsView;

namespace Assets.scripts.mastermind.hol.worldmap_raidboss
{
	public class WorldmapRaidbossMediator : WorldMapMediator
	{
        [Inject] public WorldmapRaidbossView View { get; set; }

        [Inject] public IPopupManager PopupManager { get; set; }
        [Inject(WorldMapContext.WorldMapElement.WorldMapPopupManager)] public IPopupManager WorldPopupManager { get; set; }

        [Inject] public WorldmapOnBossDetailsHiddenSignal WorldmapOnBossDetailsHiddenSignal { get; set; }

        [Inject] public GetRaidBossInfoSignal GetRaidBossInfoSignal { get; set; }
        [Inject] public WorldMapRaidbossRefreshNodesSignal WorldMapRaidbossRefreshNodesSignal { get; set; }

		/// <summary>
		/// Supplies the base world map mediator with this view's game object and vignette.
		/// </summary>
		override protected GameObject ViewGameObject { get { return View.gameObject; } }

		override protected GameObject ViewVignette {get { return View.VignetteTexture; }}

		override public void OnRegister()
		{
			base.OnRegister();

			View.NodeView.Initialize(View.CameraView.GetComponent<Camera>());

			View.RewardsNotificationView.RegisterInAppNotification(InAppNotificationManager.RaidBossRewards);

			View.BossDungeonExpired.AddListener(OnRaidbossExpired);
			EventDelegate.Add(View.RewardsButton.onClick, OnRewardsClick);
			EventDelegate.Add(View.RankingsButton.onClick, OnRankingsClick);

            WorldMapRaidbossRefreshNodesSignal.AddListener(OnRaidbossUpdated);
		}

		override public void OnRemove()
		{
		    WorldMapRaidbossRefreshNodesSignal.RemoveListener(OnRaidbossUpdated);
            // Also removed here, so the manager singleton drops this mediator even if OnDeactivate
            // did not run first.
            RaidBossManager.Instance.OnChangedSignal.RemoveListener(OnRaidbossUpdated);

			View.RewardsNotificationView.UnRegisterInAppNotification();

			View.BossDungeonExpired.RemoveListener(OnRaidbossExpired);
			EventDelegate.Remove(View.RewardsButton.onClick, OnRewardsClick);
			EventDelegate.Remove(View.RankingsButton.onClick, OnRankingsClick);

			// Base teardown runs last, after this mediator's own listeners are detached.
			base.OnRemove();
		}

		private void OnRaidbossExpired()
		{
			// Dispatched before the overlay is hidden, as the other close paths also do.
			WorldmapOnBossDetailsHiddenSignal.Dispatch();
			WorldPopupManager.HideOverlay<WorldmapRaidbossDetailsView>();

			//fetch the new RaidBoss data
			GetRaidBossInfoSignal.Dispatch();
		}

		override protected void OnActivate()
		{
			base.OnActivate();

            // Subscribes only and does not redraw, so the view updates on the next manager change
            // or refresh signal.
            RaidBossManager.Instance.OnChangedSignal.AddListener(OnRaidbossUpdated);
        }

		override protected void OnDeactivate()
		{
            RaidBossManager.Instance.OnChangedSignal.RemoveListener(OnRaidbossUpdated);

			base.OnDeactivate();
		}

		private void OnRaidbossUpdated()
		{
            IRaidBossListDisplayModel model = RaidBossManager.Instance.Model;
            if (model != null)
            {
                // Passes the dungeon and its battle count to SetDebugLocations before the view
                // reads them.
                global::mastermind.hol.gamedata.models.dungeon.StaticDungeon.SetDebugLocations(model.StaticDungeon, model.Battles.Count);
            }
			// Called with a null model as well, which the view passes on as null battles.
			View.Populate(model);
		}

		private void OnRewardsClick()
		{
			PopupManager.LoadPopup<RaidbossRewardsPopupView>(Popups.RaidbossRewards, false);
		}

		private void OnRankingsClick()
		{
			PopupManager.LoadPopup<RaidbossRankingsPopupView>(Popups.RaidbossRankings, false);
		}

	}
}
