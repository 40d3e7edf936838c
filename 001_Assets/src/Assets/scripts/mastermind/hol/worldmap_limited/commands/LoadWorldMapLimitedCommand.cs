/*
 * Opens the limited world map in place of the current content. It first checks the player's level
 * against the limited PvE minimum, and a player who is too low gets an error popup and no scene
 * change. Otherwise it unloads every content scene and loads the limited world map scene, passing
 * on the params it received. Once that load calls back, it sets the top bar, bottom bar and
 * background gradient, turns map nodes on and registers a back-button entry. The command stays
 * alive across the asynchronous load and finishes only inside that callback.
 */
using System;
using UnityEngine;
using mastermind.core.util;
using mastermind.hol.common;
using mastermind.hol.main;
using Assets.scripts.mastermind.hol.bg;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.popups;
using Assets.scripts.mastermind.hol.nav;
using Assets.scripts.mastermind.hol.nav.bottombar;
using Assets.scripts.mastermind.hol.nav.topbar;
using Assets.scripts.mastermind.hol.worldmap;
using Assets.scripts.mastermind.hol.widgets;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.gamedata.models;
using mastermind.core;


namespace Assets.scripts.mastermind.hol.worldmap_limited.commands
{
    /**
 * Used to load the limited world map view in hol
 ***/
    public class LoadWorldMapLimitedCommand : strange.extensions.command.impl.Command
    {
        [Inject]
        public LoadWorldMapSignalParams LoadWorldMapSignalParams { get; set; }

        [Inject("ContentSceneManager")]
        public ISceneManager ContentSceneManager { get; set; }

        [Inject("WorldSceneManager")]
        public ISceneManager WorldSceneManager { get; set; }

        [Inject]
        public NavTopBarStateSignal NavTopBarStateSignal { get; set; }

        [Inject]
        public NavBottomBarStateSignal NavBottomBarStateSignal { get; set; }

        [Inject]
        public BackButtonNavSignal BackButtonNavSignal { get; set; }

        [Inject]
        public LoadWorldMapLimitedSignal LoadWorldMapLimitedSignal { get; set; }

        [Inject]
        public IRemoteDataModel RemoteDataModel { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        [Inject]
        public WorldMapSetCameraPositionSignal WorldMapSetCameraPositionSignal { get; set; }

        [Inject]
        public WorldMapToggleNodesSignal WorldMapToggleNodesSignal { get; set; }

        [Inject]
        public IBgGradientManager BgGradientManager { get; set; }

        public override void Execute()
        {
            // Retain keeps this command alive after Execute returns, so it can wait for the
            // asynchronous scene load; every exit path must end with Release.
            Retain();

            // With a minimum of 10, a level 9 player gets the error popup and no scene work is
            // done; level 10 and above continues.
            if (RemoteDataModel.Player.Level < StaticGameProp.LimitedPveMinLevel)
            {
                PopupManager.LoadPopup<ErrorPopupView>(Popups.Error).Populate(null, null, "INSUFFICIENT_LIMITED_PVE_MIN_LEVEL");
                // The command is released here as well, because the early return means the load
                // callback, which holds the other Release, never runs.
                Release();
                return;
            }

            // Content scenes are unloaded before the world scene is requested, so the limited map
            // does not load while earlier content is still open.
            ContentSceneManager.UnloadAllScenes();
            // The received params go with the load; the startup command casts its start params to
            // LoadWorldMapSignalParams, so they must be of that type.
            WorldSceneManager.LoadLevel( Scenes.WORLDMAP_LIMITED, (loadedObject) =>
                                       {           
                                            // Setup UI state
                                            NavTopBarStateSignal.Dispatch(NavTopBarState.FightElite);
                                            NavBottomBarStateSignal.Dispatch(NavBottomBarState.WorldMap);
                                            BgGradientManager.SetVisible(false);

                                            // True switches the map nodes on for this map.
                                            WorldMapToggleNodesSignal.Dispatch(true);

                                            // Setup BackButton
                                            BackButtonNavSignal.Dispatch(new BackButtonNav { Name = "LoadWorldMapLimitedSignal", 
                                                                                             Action = () => { LoadWorldMapLimitedSignal.Dispatch(new LoadWorldMapSignalParams()); } });

                                            // The command finishes only after the UI is set up and
                                            // the back entry is registered. That back action
                                            // dispatches a new, default-constructed params object
                                            // rather than the one this command received.
                                            Release();
                                       }, LoadWorldMapSignalParams);     
        }
    }
}
