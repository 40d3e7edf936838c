/*
 * Opens the PvP fight screen. Players below the minimum PvP level get an error popup instead.
 * Otherwise the town is loaded into the world scene manager, then the fight level into the content
 * scene manager, and the shared UI is switched to fight mode. Retain keeps the command alive
 * through the load callbacks, and each path ends with Release.
 */
using Assets.scripts.mastermind.hol.bg;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.nav;
using Assets.scripts.mastermind.hol.popups;
using Assets.scripts.mastermind.hol.widgets;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.fight.commands
{
    public class LoadFightCommand : Command
    {
        [Inject("ContentSceneManager")]
        public ISceneManager ContentSceneManager { get; set; }

        [Inject("WorldSceneManager")]
        public ISceneManager WorldSceneManager { get; set; }

        [Inject]
        public BackButtonNavSignal BackButtonNavSignal { get; set; }

        [Inject]
        public global::mastermind.hol.main.LoadFightSignal LoadFightSignal { get; set; }

        [Inject]
        public IBgGradientManager BgGradientManager { get; set; }

        [Inject]
        public global::mastermind.hol.gamedata.models.IRemoteDataModel RemoteDataModel { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        [Inject]
        public global::mastermind.hol.main.WorldMapToggleNodesSignal WorldMapToggleNodesSignal { get; set; }

        [Inject]
        public global::mastermind.hol.main.NavTopBarStateSignal NavTopBarStateSignal { get; set; }
        [Inject]
        public global::mastermind.hol.main.NavBottomBarStateSignal NavBottomBarStateSignal { get; set; }

        public override void Execute()
        {
            // Needed because the scene loads finish in callbacks after Execute returns; without it
            // the command could be released before they run.
            Retain();
            // The check is strict, so a player whose level equals PvpMinLevel may fight.
            if (RemoteDataModel.Player.Level < global::mastermind.hol.gamedata.models.property.StaticGameProp.PvpMinLevel)
            {
                PopupManager
                    .LoadPopup<ErrorPopupView>(Popups.Error)
                    .Populate(null, null, "INSUFFICIENT_PVP_MIN_LEVEL");
                Release();
            }
            else
            {
                // Load this always so that we don't need to always have the town already loaded to load the fight
                WorldSceneManager.LoadLevel("town", delegate(GameObject gameObjectTown)
                {
                    // Runs inside the town callback, so the fight level starts loading only after
                    // the town has loaded. destroyOthers false keeps the scenes already loaded.
                    ContentSceneManager.LoadLevel("fight", delegate(GameObject gameObject)
                    {
                        BgGradientManager.SetVisible(true);
                        WorldMapToggleNodesSignal.Dispatch(false);
                        NavTopBarStateSignal.Dispatch(mastermind.hol.nav.topbar.NavTopBarState.FightPvP);
                        NavBottomBarStateSignal.Dispatch(mastermind.hol.nav.bottombar.NavBottomBarState.None);
                        // Registers a back navigation entry whose action dispatches
                        // LoadFightSignal again, so going back to this entry reopens the fight
                        // screen.
                        BackButtonNavSignal.Dispatch(new BackButtonNav
                        {
                            Name = "LoadFightSignal",
                            Action = delegate
                            {
                                LoadFightSignal.Dispatch();
                            }
                        });
                        // Released only after every UI signal has been dispatched in the fight
                        // level callback.
                        Release();
                    }, destroyOthers: false);
                }, destroyOthers: false);
            }
            
        }
    }
}
