/*
 * Opens the harvester world map. Players below the harvester minimum level get an error popup, and
 * nothing loads. Otherwise it unloads the content scenes and loads the harvester scene through the
 * world scene manager. The load callback hides the background gradient, places the camera, sets
 * the top and bottom bar states, turns nodes on and pushes a back button entry. The command stays
 * retained until one of these two paths ends.
 */
using System;
using UnityEngine;
using strange.extensions.signal.impl;
using mastermind.hol.main;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.bg;
using Assets.scripts.mastermind.hol.nav;
using mastermind.hol.gamedata.models;
using Assets.scripts.mastermind.hol.widgets;
using mastermind.gamedata.models.harvester;
using Assets.scripts.mastermind.hol.popups;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.property;
using Assets.scripts.mastermind.hol.nav.topbar;
using Assets.scripts.mastermind.hol.nav.bottombar;

namespace mastermind.hol.worldmap_harvester.commands
{
    public class LoadWorldMapHarvesterCommand : strange.extensions.command.impl.Command
    {
        #region Public Variables

        [Inject("ContentSceneManager")]
        public ISceneManager ContentSceneManager { get; set; }

        [Inject("WorldSceneManager")]
        public ISceneManager WorldSceneManager { get; set; }

        [Inject]
        public LoadWorldMapSignalParams LoadWorldMapSignalParams { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        [Inject]
        public BackButtonNavSignal BackButtonNavSignal { get; set; }

        [Inject]
        public LoadWorldMapHarvesterSignal LoadWorldMapHarvesterSignal { get; set; }

        [Inject]
        public NavTopBarStateSignal NavTopBarStateSignal { get; set; }

        [Inject]
        public NavBottomBarStateSignal NavBottomBarStateSignal { get; set; }

        [Inject]
        public WorldMapSetCameraPositionSignal WorldMapSetCameraPositionSignal { get; set; }

        [Inject]
        public IBgGradientManager BgGradientManager { get; set; }

        [Inject]
        public WorldMapToggleNodesSignal WorldMapToggleNodesSignal { get; set; }

        [Inject]
        public IRemoteDataModel RemoteDataModel { get; set; }

        #endregion

        #region Public Methods

        public override void Execute()
        {
            Retain();

            // For example, with a minimum level of 10, a level 9 player sees the error and a level
            // 10 player loads the map.
            if (RemoteDataModel.Player.Level < StaticGameProp.HarvesterMinLevel)
            {
                var errorPopup = PopupManager.LoadPopup<Assets.scripts.mastermind.hol.popups.ErrorPopupView>(Popups.Error);
				errorPopup.Populate(null, null, "INSUFFICIENT_HARVESTER_MIN_LEVEL");
                // Released right away here because no scene load follows.
                Release();
            }
            else
            {
                ContentSceneManager.UnloadAllScenes(false);

                WorldSceneManager.LoadLevel("worldmap_harvester", gameObject =>
                {
                    BgGradientManager.SetVisible(false);

                    WorldMapSetCameraPositionSignal.Dispatch(new Vector3(350.0f, 0.0f, 300.0f));

                    NavTopBarStateSignal.Dispatch(NavTopBarState.Harvester);
                    NavBottomBarStateSignal.Dispatch(NavBottomBarState.WorldMap);

					WorldMapToggleNodesSignal.Dispatch(true);

					// The back entry re-dispatches this command's signal with new default params,
					// not the params this load used.
					BackButtonNavSignal.Dispatch(new BackButtonNav { 
						Name = "LoadWorldMapHarvesterSignal", 
						Action = () => LoadWorldMapHarvesterSignal.Dispatch(new LoadWorldMapSignalParams()) 
					});
					
					// Release waits for the scene callback so that the command outlives the
					// asynchronous load.
					Release();
	            }, LoadWorldMapSignalParams);
            }
        }

        #endregion
    }
}
