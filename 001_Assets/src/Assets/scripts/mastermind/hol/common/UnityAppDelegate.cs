/*
 * Responds to Unity's application pause, resume and quit events. Pause and quit flush settings and
 * stored data through FlushAll, and outside production they also flush AppSettings and
 * BattleDebugSettings. Pause records the time so that a resume more than five minutes later asks
 * the server for fresh game metadata. Resume cancels the local notifications that FlushAll
 * scheduled.
 */
using System;
using Assets.scripts.mastermind.hol.chat;
using Assets.scripts.mastermind.hol.net;
using Assets.scripts.mastermind.hol.net.clientutil;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.notifications;
using UnityEngine;
using mastermind.hol.local_notifications;
using mastermind.core.util;
using Assets.scripts.mastermind.hol.settings.model;
using mastermind.hol.util;
using mastermind.hol.battlesim.model;

namespace Assets.scripts.mastermind.hol.common
{
    public class UnityAppDelegate : MonoBehaviour
    {
        private const float PauseTimeForGetGameMetadata = 5f;

        /// <summary>
        /// Before any pause, now minus MaxValue is negative, so a resume that has no recorded pause
        /// never triggers a refresh.
        /// </summary>
        private DateTime _timePaused = DateTime.MaxValue;

		void Start()
		{
		}

		protected void OnApplicationPause(bool paused)
		{
			if (paused)
			{
				Logger.Log( "App PAUSED" );
				if (!AppSettings.Instance.IsProdEnv())
                {
                    AppSettings.Instance.Flush();
                    BattleDebugSettings.Instance.Flush();
                }

				AppSettings.Instance.IsAppPaused = true;
                _timePaused = DateTime.Now;
                FlushAll();
			}
			else
			{
                Logger.Log("App RESUME");
			    AppSettings.Instance.IsAppPaused = false;

                var currentTime = DateTime.Now;
                // A pause of six minutes gives 6 > 5 and refreshes the metadata. Exactly five
                // minutes does not.
                if((currentTime - _timePaused).TotalMinutes > PauseTimeForGetGameMetadata)
                {
                    Logger.Log("App resuming after {0} minutes", PauseTimeForGetGameMetadata);
                    new GetGameMetadataServerCommand(null).StartRequest(); //refresh metadata
                }

                LocalNotificationManager.CancelNotifications();
			}
		}

		protected void OnApplicationQuit()
		{
            Logger.Log("App QUIT");
            if (!AppSettings.Instance.IsProdEnv())
            {
                AppSettings.Instance.Flush();
                BattleDebugSettings.Instance.Flush();
            }

            FlushAll();

			ChatManager.Instance.UnsubscribeAll();
		}

	    private void FlushAll()
	    {
            Logger.Flush();
            UserSettings.Instance.Flush();
            LoadingSettings.Instance.Flush();
            
            PersistentDungeonData.Instance.Flush(MMBridge.Instance.GetBundleVersion());
            PersistentIanData.Instance.Flush();

            // Notifications are scheduled last, after all data has been flushed.
            LocalNotificationManager.ScheduleNotifications();
        }
    }
}
