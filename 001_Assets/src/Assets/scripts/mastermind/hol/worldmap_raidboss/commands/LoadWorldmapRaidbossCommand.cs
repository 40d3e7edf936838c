/*
 * Handles a request to open the raid boss world map. It first checks that the player meets the
 * minimum level and belongs to a guild, and shows an error popup and stops if either check fails.
 * Otherwise it activates the raid boss manager, unloads the content scenes and asks the world
 * scene manager to load the raid boss map, passing the injected load parameters along. When the
 * scene has loaded, a callback hides the background gradient, places the camera, switches both nav
 * bars and shows the map nodes. It also registers a back-button entry that reopens this same map.
 */
using Assets.scripts.mastermind.hol.bg;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.nav;
using Assets.scripts.mastermind.hol.nav.bottombar;
using Assets.scripts.mastermind.hol.nav.topbar;
using Assets.scripts.mastermind.hol.popups;
using Assets.scripts.mastermind.hol.widgets;
using Assets.scripts.mastermind.hol.worldmap;
using Assets.scripts.mastermind.hol.worldmap.common;
using Assets.scripts.mastermind.hol.worldmap_personalboss.models;
using Assets.scripts.mastermind.hol.worldmap_raidboss.models;
using Assets.scripts.mastermind.hol.worldmap_raidboss.views;
using System;
using strange.extensions.command.impl;
using UnityEngine;
using mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.player;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.main;
using mastermind.core.util;

namespace Assets.scripts.mastermind.hol.worldmap_raidboss.commands
{
    public class LoadWorldmapRaidbossCommand : Command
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
        public GetRaidBossInfoSignal GetRaidBossInfoSignal { get; set; }

        [Inject]
        public LoadWorldmapRaidbossSignal LoadWorldmapRaidbossSignal { get; set; }

        [Inject]
        public BackButtonNavSignal BackButtonNavSignal { get; set; }

        [Inject]
        public IRemoteDataModel RemoteDataModel { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        [Inject]
        public WorldMapSetCameraPositionSignal WorldMapSetCameraPositionSignal { get; set; }

        [Inject]
        public IBgGradientManager BgGradientManager { get; set; }

        [Inject]
        public WorldMapToggleNodesSignal WorldMapToggleNodesSignal { get; set; }

        public override void Execute()
        {
            // The level check runs first, so a low-level player who is also outside a guild sees
            // only the level error.
            if (RemoteDataModel.Player.Level < StaticGameProp.RaidBossMinLevel)
            {
                PopupManager.LoadPopup<ErrorPopupView>(Popups.Error).Populate(null, null, "INSUFFICIENT_RAID_BOSS_MIN_LEVEL");
                return;
            }

            if (!RemoteDataModel.Player.IsGuildMember)
            {
                PopupManager.LoadPopup<ErrorPopupView>(Popups.Error).Populate(null, null, "CANNOT_PERFORM_ACTION_OUTSIDE_OF_GUILD");
                return;
            }

            LoadRaidbossScene();
        }

        private void LoadRaidbossScene()
        {
            // Retain keeps the command alive across the asynchronous scene load. The matching
            // Release is the last step of the load callback, so the command stays retained until
            // that callback has run.
            Retain();
            RaidBossManager.Instance.Activate();

            // Content scenes are unloaded before the world scene loads, so none of them stays over
            // the raid boss map.
            ContentSceneManager.UnloadAllScenes();
            WorldSceneManager.LoadLevel(Scenes.WORLDMAP_RAIDBOSS, delegate(GameObject gameObject)
            {
                BgGradientManager.SetVisible(false);

                WorldMapSetCameraPositionSignal.Dispatch(new Vector3(350, 0, 300));

                NavTopBarStateSignal.Dispatch(NavTopBarState.RaidBoss);
                NavBottomBarStateSignal.Dispatch(NavBottomBarState.WorldMap);

                WorldMapToggleNodesSignal.Dispatch(true);

                // The back-button action dispatches the load signal with new default parameters,
                // not with the parameters injected into this command.
                BackButtonNavSignal.Dispatch(new BackButtonNav
                {
                    Name = "LoadWorldMapRaidbossSignal",
                    Action = delegate
                    {
                        LoadWorldmapRaidbossSignal.Dispatch(new LoadWorldMapSignalParams());
                    }
                });

                Release();
            }, LoadWorldMapSignalParams);
        }
    }
}
