/*
 * Connects the personal-boss world-map view to the boss data and signals. OnRegister gives the
 * node container the Camera found on the camera view. It also subscribes to the view's expiry
 * event, the refresh-nodes signal and the PersonalbossManager change signal. Each refresh or
 * change fills the view again from the manager's current model. When a boss dungeon expires, it
 * hides the boss details overlay and asks for fresh boss info, while OnActivate and OnDeactivate
 * attach and detach the manager listener as the map is shown and hidden.
 */
namespace Assets.scripts.mastermind.hol.worldmap_personalboss
{
    using Assets.scripts.mastermind.hol.common;
    using Assets.scripts.mastermind.hol.worldmap.common;
    using Assets.scripts.mastermind.hol.worldmap_personalboss.models;
    using Assets.scripts.mastermind.hol.worldmap_raidboss;
    using Assets.scripts.mastermind.hol.worldmap_raidboss.views;
    using global::mastermind.hol.worldmap_personalboss;
    using UnityEngine;
   
    internal class WorldmapPersonalbossMediator : WorldMapMediator
    {
        [Inject]
        public WorldmapPersonalbossView View { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        [Inject(WorldMapContext.WorldMapElement.WorldMapPopupManager)]
        public IPopupManager WorldPopupManager {get;set;}

        [Inject]
        public GetPersonalBossInfoSignal GetPersonalBossInfoSignal { get; set; }

        [Inject]
        public WorldmapPersonalbossRefreshNodesSignal WorldmapPersonalbossRefreshNodesSignal { get; set; }
        
        [Inject]
        public WorldmapOnBossDetailsHiddenSignal WorldmapOnBossDetailsHiddenSignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            this.View.NodeView.Initialize(this.View.CameraView.GetComponent<Camera>());
            this.View.BossDungeonExpired.AddListener(this.OnBossExpired);
            this.WorldmapPersonalbossRefreshNodesSignal.AddListener(OnBossChanged);
            PersonalbossManager.Instance.OnChangedSignal.AddListener(OnBossChanged);
        }

        public override void OnRemove()
        {
            // Both data listeners are detached before the base cleanup runs.
            PersonalbossManager.Instance.OnChangedSignal.RemoveListener(OnBossChanged);
            this.WorldmapPersonalbossRefreshNodesSignal.RemoveListener(OnBossChanged);
            base.OnRemove();
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            PersonalbossManager.Instance.OnChangedSignal.AddListener(OnBossChanged);
        }

        protected override void OnDeactivate()
        {
            PersonalbossManager.Instance.OnChangedSignal.RemoveListener(OnBossChanged);
            base.OnDeactivate();
        }

        void OnBossChanged()
		{
			var displayModel = PersonalbossManager.Instance.Model;
			// Debug locations are set only when a model exists, using its battle count, but the
			// view is populated even with a null model.
			if(displayModel != null)
				global::mastermind.hol.gamedata.models.dungeon.StaticDungeon.SetDebugLocations(displayModel.StaticDungeon, displayModel.Battles.Count);

            this.View.Populate(displayModel);
        }

        void OnBossExpired()
        {
            // Listeners of the details-hidden signal are notified before the overlay is hidden,
            // and the info request that follows goes through the five-second throttle in
            // GetPersonalBossInfoCommand.
            WorldmapOnBossDetailsHiddenSignal.Dispatch();
            WorldPopupManager.HideOverlay<WorldmapRaidbossDetailsView>();
            this.GetPersonalBossInfoSignal.Dispatch();
        }

        protected override GameObject ViewGameObject
        {
            get
            {
                return View.gameObject;
            }
        }

        protected GameObject ViewVignette
        {
            get
            {
                return View.VignetteTexture;
            }
        }
    }
}
