/*
 * Wipes the device identifier and every persisted settings store so the device starts as a new
 * player. When the game is running, it then clears the UI and restarts the start flow.
 */
using strange.extensions.command.impl;
using mastermind.hol.common;
using mastermind.hol.main;
using mastermind.core.util;
using Assets.scripts.mastermind.hol.settings.model;
using Assets.scripts.mastermind.hol.local_notifications;
using Assets.scripts.mastermind.hol.tutorial;
using mastermind.hol.battlesim.model;
using mastermind.hol.gamedata.models.notifications;
using Assets.scripts.mastermind.hol.gamecenter;
using Assets.scripts.mastermind.hol.common;

namespace Assets.scripts.mastermind.hol.popups.commands
{
    public class ResetPlayerCommand : Command
    {
        [Inject]
        public StartSignal StartSignal { get; set; }

        [Inject]
        public TownReleaseHeroInstancesSignal TownReleaseHeroInstancesSignal { get; set; }

        public override void Execute ()
        {
            // Logged before Reset, while the old identifier can still be read.
            Logger.Log ("Resetting player from old UUID: {0}", MMDeviceIdentifier.DeviceIdentifier);

            MMDeviceIdentifier.Reset ();

            AppSettings.Instance.Clear ();
            UserSettings.Instance.Clear ();
            BattleDebugSettings.Instance.Clear ();
            LoadingSettings.Instance.Clear ();
            LocalNotificationSettings.Instance.Clear ();
            TutorialController.Clear ();
            PersistentDungeonData.Instance.Clear ();
            PersistentIanData.Instance.Clear ();
            MMGameCenterSettings.Instance.Clear ();

            // When Application.isPlaying is false, only the persisted data is cleared, and no
            // popups, hero instances or start signal are touched.
            if (UnityEngine.Application.isPlaying)
            {
                PopupManager.Instance.DismissAllPopups ();
                TownReleaseHeroInstancesSignal.Dispatch ();
                // Dispatched last, after popups are dismissed and hero instances released, so
                // startup begins from an empty UI.
                StartSignal.Dispatch (new StartSignalParams ());
            }
        }
    }
}
