/*
 * Opens the personal-boss world map. Execute checks the player level against the static minimum
 * and shows an error popup instead of loading when the level is too low. LoadScene activates
 * PersonalbossManager, unloads the content scenes and loads the personal-boss world scene. Once
 * the scene has loaded, the callback hides the background gradient, places the camera, switches
 * both navigation bars and registers a back-button entry that reopens this map.
 */
namespace Assets.scripts.mastermind.hol.worldmap_personalboss.commands
{
    using global::mastermind.hol.main;
    using Assets.scripts.mastermind.hol.bg;
    using Assets.scripts.mastermind.hol.common;
    using Assets.scripts.mastermind.hol.worldmap_personalboss.models;
    using Assets.scripts.mastermind.hol.nav;
    using Assets.scripts.mastermind.hol.nav.bottombar;
    using Assets.scripts.mastermind.hol.nav.topbar;
    using Assets.scripts.mastermind.hol.widgets;
    using strange.extensions.command.impl;
    using System;
    using global::mastermind.hol.gamedata.models;
    using global::mastermind.hol.gamedata.models.property;
    using Assets.scripts.mastermind.hol.popups;
    using UnityEngine;

    public class LoadWorldMapPersonalbossCommand : Command
    {
        [Inject]
        public LoadWorldMapSignalParams LoadWorldMapSignalParams { get; set; }

        [Inject("ContentSceneManager")]
        public ISceneManager ContentSceneManager { get; set; }

        [Inject("WorldSceneManager")]
        public ISceneManager WorldSceneManager { get; set; }

        [Inject]
        public WorldMapSetCameraPositionSignal WorldMapSetCameraPositionSignal { get; set; }

        [Inject]
        public NavTopBarStateSignal NavTopBarStateSignal { get; set; }

        [Inject]
        public NavBottomBarStateSignal NavBottomBarStateSignal { get; set; }

        [Inject]
        public IBgGradientManager BgGradientManager { get; set; }

        [Inject]
        public BackButtonNavSignal BackButtonNavSignal { get; set; }

        [Inject]
        public LoadWorldMapPersonalbossSignal LoadWorldMapPersonalbossSignal { get; set; }

        [Inject]
        public IRemoteDataModel RemoteDataModel { get; set; }

        [Inject]
        public IPopupManager PopupManager {get;set;}

        public override void Execute()
        {
            // check level requirements
            if (RemoteDataModel.Player.Level < StaticGameProp.PersonalRaidBossMinLevel)
            {
                // Nothing is loaded in this branch, so the current scene stays as it is.
                PopupManager.LoadPopup<ErrorPopupView>(Popups.Error).Populate(null, null, "INSUFFICIENT_PERSONAL_BOSS_MIN_LEVEL", true);
            }
            else
            {
                this.LoadScene();
            }
        }

        public void LoadScene()
        {
            // Keeps the command alive across the asynchronous scene load; the only Release is at
            // the end of the load callback.
            this.Retain();

            PersonalbossManager.Instance.Activate();

            this.ContentSceneManager.UnloadAllScenes();

            WorldSceneManager.LoadLevel(Scenes.WORLDMAP_PERSONALBOSS, (gameObject) =>
            {

                this.BgGradientManager.SetVisible(false);
                this.WorldMapSetCameraPositionSignal.Dispatch(new Vector3(350f, 0f, 300f));
                this.NavTopBarStateSignal.Dispatch(NavTopBarState.PersonalRaidBoss);
                this.NavBottomBarStateSignal.Dispatch(NavBottomBarState.WorldMap);
                // The back action dispatches the load signal with new default params, not with the
                // params used for this load.
                this.BackButtonNavSignal.Dispatch(new BackButtonNav()
                {
                    Name = "LoadWorldMapPersonalbossSignal",
                    Action = () => this.LoadWorldMapPersonalbossSignal.Dispatch(new LoadWorldMapSignalParams()),
                });

                this.Release();
            }, this.LoadWorldMapSignalParams);
        }
    }
}
