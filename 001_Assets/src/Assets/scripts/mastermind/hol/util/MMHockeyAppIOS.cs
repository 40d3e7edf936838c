/*
 * Adapts the HockeyApp iOS base to this game. The app ID and secret come from build config, the
 * user is the device identifier, and the crash description is the rolling log. Each pending log
 * file is also trimmed and forwarded to the server log before the base class sends the logs.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using mastermind.core.util;
using mastermind.hol.gamedata.models.property;

namespace Assets.scripts.mastermind.hol.util
{
    public class MMHockeyAppIOS : HockeyAppIOS
    {
        // Because we send this stuff as a url parameter, keep it short so it doesn't cause issues with the max url length
        const int MAX_CRASH_LENGTH = 255;

        public MMHockeyAppIOS() { }

        protected override string DescriptionForSessionCrash()
        {
            return Logger.RollingLog(0);
        }

        protected override string UserIdForSessionCrash()
        {
            return MMDeviceIdentifier.DeviceIdentifier;
        }

        protected override string AppID()
        {
            return build.MMBuildConfig.ValueForKey(build.MMBuildConfig.HockeyappAppId);
        }
        
        /// <summary>
        /// The secret is looked up the same way as AppID, just under a different build-config key.
        /// </summary>
        protected override string Secret()
        {
            return build.MMBuildConfig.ValueForKey(build.MMBuildConfig.HockeyappSecret);
        }

        protected override IEnumerator SendLogs(List<string> logs)
        {
            if (logs != null) {
                foreach (var log in logs) {
                    using (var fs = File.OpenRead(log))
                    using (var read = new StreamReader(fs)) {
                        // Only the first Read result is kept: up to 255 chars, and possibly fewer.
                        // The string length follows count, so a short or empty file yields a short
                        // or empty message.
                        char[] arr = new char[MAX_CRASH_LENGTH];
                        var count = read.Read(arr, 0, MAX_CRASH_LENGTH);
                        var logText = new string(arr, 0, count);
                        Logger.LogServerWithType(ServerLogType.HockeyApp, logText);
                    }
                }
            }

            // Forwarding happens eagerly here, because the base class's enumerator is returned
            // unchanged and this method itself never yields.
            return base.SendLogs(logs);
        }
    }
}
