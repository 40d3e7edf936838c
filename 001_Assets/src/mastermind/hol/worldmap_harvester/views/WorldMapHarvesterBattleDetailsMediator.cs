/*
 * Handles the fight and close actions of the harvester battle details overlay on the world map.
 * Fighting looks up the dungeon used for harvester battles and checks its attempt limit. It then
 * either enters the battle with the selected list item's unique id or opens a popup to add
 * attempts. In both cases the overlay is closed afterwards. Closing dispatches a newly constructed
 * battle list item and hides the overlay through the world map popup manager.
 */
using Assets.scripts.mastermind.hol.battle.model;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.popups;
using Assets.scripts.mastermind.hol.worldmap.common;
using mastermind.gamedata.models.harvester;
using mastermind.hol.gamedata.models.pvp;
using mastermind.hol.gamedata.models;
using mastermind.hol.main;
using mastermind.hol.popups;
using strange.extensions.mediation.impl;
using System.Linq;

namespace mastermind.hol.worldmap_harvester.views
{
    public class WorldMapHarvesterBattleDetailsMediator : Mediator
    {
    	#region Properties

        [Inject]
        public WorldMapHarvesterBattleDetailsView View { get; set; }

        [Inject(WorldMapContext.WorldMapElement.WorldMapPopupManager)]
        public IPopupManager PopupManager {get;set;}

        [Inject(WorldMapContext.WorldMapElement.WorldMapCameraView)]
        public WorldMapCameraView WorldMapCameraView { get; set; }

        [Inject]
        public EnterDungeonSignal EnterDungeonSignal {get;set;}

        [Inject]
        public WorldMapShowPvpHarvesterViewSignal WorldMapShowPvpHarvesterViewSignal { get; set; }

        [Inject]
        public IRemoteDataModel RemoteDataModel { get; set; }

        [Inject]
        public IStaticDataModel StaticDataModel { get; set; }

        /// <summary>
        /// This is a separate, unnamed injection from the world map PopupManager above. It is used
        /// only for the add-attempts popup, while the overlay itself is hidden through
        /// PopupManager.
        /// </summary>
        [Inject]
        public IPopupManager MainPopupManager { get; set; }

        #endregion

        #region Mediator

        public override void OnRegister()
        {
            base.OnRegister();

            // Gives the overlay the world map camera and the NGUI camera that renders the view's
            // own layer.
            View.Initalize(WorldMapCameraView.GetComponent<UnityEngine.Camera>(), NGUITools.FindCameraForLayer(View.gameObject.layer));
            View.CloseOverlaySignal.AddListener(OnOverlayClose);
            EventDelegate.Add(View.FightButton.onClick, StartHarvesterBattle);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            View.CloseOverlaySignal.RemoveListener(OnOverlayClose);
            EventDelegate.Remove(View.FightButton.onClick, StartHarvesterBattle);
        }

        #endregion

        #region Button Delegates

        private void StartHarvesterBattle()
        {
            // Takes the first static dungeon whose Type is 3. First throws
            // InvalidOperationException if none matches.
            var dungeon = StaticDataModel.GetWhere<mastermind.hol.gamedata.models.dungeon.IStaticDungeon>(d => d.Type == 3).First();
            var cooldownInfo = PlayerPvpBattle.GetCooldownInfo(dungeon);
            
            var showPopup = true;

            if (cooldownInfo != null)
            {
                // A MaxNumAttemptsPerRecurrence of 0 or less disables the limit. With a limit of 3
                // and 3 attempts already made, the battle is not entered and the popup opens
                // instead. Missing cooldown info skips the check entirely.
                if (dungeon.MaxNumAttemptsPerRecurrence > 0 && cooldownInfo.GetCurrentRecurrenceNumAttempted() >= dungeon.MaxNumAttemptsPerRecurrence)
                {
                    showPopup = false;
                    AddDungeonAttemptsPopupView addAttemptsPopup =
                        MainPopupManager.LoadPopup<AddDungeonAttemptsPopupView>(Popups.AddDungeonAttempts);
                    addAttemptsPopup.Populate(dungeon, cooldownInfo, "ADD_HARVESTER_ATTEMPTS_MSG");
                }
            }

            if (showPopup)
            {
                // on fight
                EnterDungeonSignal.Dispatch(new HarvesterGameMode(View.PlayerHarvesterBattleListItem.UniqueId, dungeon.Id));
            }
            // Runs on both paths, so the overlay also closes when the add-attempts popup opens.
            OnOverlayClose();
        }

        private void OnOverlayClose()
        {
            // The new list item is dispatched before the overlay is hidden.
            WorldMapShowPvpHarvesterViewSignal.Dispatch(new PlayerHarvesterBattleListItem());
            PopupManager.HideOverlay<WorldMapHarvesterBattleDetailsView>();
        }

        #endregion
    }
}
