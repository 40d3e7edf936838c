/*
 * Opens the castle world map. A player below StaticGameProp.KohCastleMinLevel gets an error popup
 * instead. Otherwise every content scene is unloaded and the castle scene is loaded through the
 * world scene manager, with the injected load parameters passed on. The command stays retained
 * until that load calls back, and the callback then hides the background gradient.
 */
using mastermind.hol.main;
using mastermind.hol.gamedata.models;
using strange.extensions.command.impl;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.bg;
using Assets.scripts.mastermind.hol.nav;
using Assets.scripts.mastermind.hol.popups;
using Assets.scripts.mastermind.hol.worldmap_castle.models;
using mastermind.hol.gamedata.models.property;

namespace Assets.scripts.mastermind.hol.worldmap_castle.commands
{
    public class LoadWorldMapCastleCommand : Command
    {
        [Inject]
        public IPopupManager PopupManager { get; set; }

        [Inject]
        public LoadWorldMapSignalParams LoadWorldMapSignalParams { get; set; }

        [Inject("ContentSceneManager")]
        public ISceneManager ContentSceneManager { get; set; }

        [Inject("WorldSceneManager")]
        public ISceneManager WorldSceneManager { get; set; }

        [Inject]
        public IBgGradientManager BgGradientManager { get; set; }

        [Inject]
        public BackButtonNavSignal BackButtonNavSignal { get; set; }

        [Inject]
        public LoadWorldMapCastleSignal LoadWorldMapCastleSignal { get; set; }

        [Inject]
        public global::mastermind.hol.gamedata.models.IRemoteDataModel RemoteDataModel { get; set; }

        [Inject]
        public IRemoteCastleModel RemoteCastleModel { get; set; }

        public override void Execute()
        {
            if (RemoteDataModel.Player.Level < StaticGameProp.KohCastleMinLevel)
            {
                PopupManager.LoadPopup<ErrorPopupView>(Popups.Error)
                    .Populate(null, null, "INSUFFICIENT_KOH_CASTLE_MIN_LEVEL");
            }
            else
            {
                LoadCastleScene();
            }
        }

        private void LoadCastleScene()
        {
            // Retain keeps the command alive across the scene load; the matching Release is in the
            // load callback.
            Retain();

            // Content scenes are cleared before the castle scene loads in the world scene manager.
            ContentSceneManager.UnloadAllScenes();

            WorldSceneManager.LoadLevel(
                Scenes.WORLDMAP_CASTLE,
                gameObject =>
                {
                    // The gradient is hidden only after the castle scene has loaded, and Release
                    // follows so the command ends last.
                    BgGradientManager.SetVisible(false);
                    Release();
                },
                LoadWorldMapSignalParams);
        }
    }
}
