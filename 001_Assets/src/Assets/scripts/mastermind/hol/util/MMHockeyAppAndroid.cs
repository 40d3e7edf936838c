/*
 * Wires HockeyApp crash reporting on Android into the game's own systems. Crash-manager startup
 * goes to a native bridge call with the build-config app ID and the device identifier as the user.
 * Crash descriptions come from the rolling log. Before the base class handles pending log files,
 * the start of each file is also forwarded to the server log.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using mastermind.core;
using mastermind.core.net;
using mastermind.core.util;
using mastermind.hol.util;
using mastermind.hol.gamedata.models.property;

namespace Assets.scripts.mastermind.hol.util
{
    public class MMHockeyAppAndroid : HockeyAppAndroid
    {
        // Because we send this stuff as a url parameter, keep it short so it doesn't cause issues with the max url length
        const int MAX_CRASH_LENGTH = 255;

        public MMHockeyAppAndroid() { }

        protected override void StartCrashManager (string urlString, string appID, bool updateManagerEnabled, bool autoSendEnabled)
        {
            // urlString and both enable flags are ignored; only appID and the device identifier
            // reach the native "ConfigureHockeyApp" call.
            MMBridge.Instance.AndroidBridge().Call("ConfigureHockeyApp", appID, UserIdForSessionCrash());
        }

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

        protected override string PackageName ()
        {
            return "net.mastermind.hol";
        }

        protected override IEnumerator SendLogs(List<string> logs)
        {
            if (logs != null) {
                foreach (var log in logs) {
                    using (var fs = File.OpenRead(log))
                    using (var read = new StreamReader(fs)) {
                        // A single Read fills at most MAX_CRASH_LENGTH chars and may return fewer,
                        // for example 40 for a 40-char file or 0 for an empty one. The string is
                        // therefore built from count rather than the array length.
                        char[] arr = new char[MAX_CRASH_LENGTH];
                        var count = read.Read(arr, 0, MAX_CRASH_LENGTH);
                        var logText = new string(arr, 0, count);
                        Logger.LogServerWithType(ServerLogType.HockeyApp, logText);
                    }
                }
            }

            // The method has no yield, so the forwarding above runs as soon as SendLogs is called,
            // before the base enumerator is iterated.
            return base.SendLogs(logs);
        }
    }
}
