/*
 * Connects the limited world map view to the shared map mediator. It rebuilds the dungeon nodes
 * whenever the refresh-nodes signal fires, and opens the upcoming-dungeons popup from its button.
 * On refresh it takes the active static dungeons whose Type equals 1 and groups them by group id
 * for the current player. It then orders the groups by the first dungeon's group id, gives them
 * laid-out positions and hands them to the node view. Finally it marks the new-limited-dungeons
 * notification as seen.
 */
using System.Linq;
using System.Linq.Expressions;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.worldmap.common;
using Assets.scripts.mastermind.hol.worldmap_limited.popups;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.notifications;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.worldmap_limited
{
    public class WorldMapLimitedMediator : WorldMapMediator
    {
        [Inject]
        public WorldMapLimitedView View { get; set; }

		[Inject]
		public WorldMapLimitedRefreshNodesSignal WorldMapLimitedRefreshNodesSignal { get; set; }

		[Inject]
		public IPopupManager PopupManager { get; set; }

	    [Inject]
		public IRemoteDataModel RemoteDataModel { get; set; }

		public override void OnRegister()
        {
            base.OnRegister();

            WorldMapLimitedRefreshNodesSignal.AddListener(OnWmlRefreshNodes);

            EventDelegate.Add(View.UpcomingButton.onClick, OnUpcomingClick);

			// The node view is given the camera from the map's camera view before any refresh
			// populates it.
			View.NodeView.Initialize(View.CameraView.GetComponent<Camera>());
        }

        public override void OnRemove()
        {
            WorldMapLimitedRefreshNodesSignal.RemoveListener(OnWmlRefreshNodes);

			EventDelegate.Remove(View.UpcomingButton.onClick, OnUpcomingClick);

            base.OnRemove();
        }

        protected override GameObject ViewGameObject { get { return View.gameObject; } }

        protected GameObject ViewVignette { get { return View.VignetteTexture; } }

	    private void OnUpcomingClick()
	    {
		    PopupManager.LoadPopup<UpcomingLimitedPopupView>(Popups.UpcomingLimitedDungeons);
	    }

	    private void OnWmlRefreshNodes()
	    {
		    var dungeonGroups = StaticDataModel.Instance.GetAllActive<IStaticDungeon>(dungeon => dungeon.Type == 1).GroupDungeonsByGroupId(RemoteDataModel.Player);

		    // x[0] takes each group's first dungeon as the sort key, so every group must hold at
		    // least one dungeon.
		    var orderedDungeonGroups = dungeonGroups.Values.OrderBy(x => x[0].GroupId).ToList();

			WorldMapUtil.InitializeFakePositions(new MMVector3(360f, 0f, 281f), orderedDungeonGroups);

		    View.NodeView.Populate(orderedDungeonGroups);

		    InAppNotificationManager.FightNewLimitedDungeons.MarkAsSeen();
	    }
    }
}
