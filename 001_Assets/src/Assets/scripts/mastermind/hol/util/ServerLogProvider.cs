/*
 * Sends client logs to the server. Two error types go out at once as their own requests. All other
 * types are queued, and a coroutine started on the first queued log checks once per second whether
 * to send the queue as a batch. A batch goes out when the queue exceeds a size limit or the oldest
 * unsent entry has waited past a time limit. Flush can also be called directly to send whatever is
 * queued.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Collections;
using UnityEngine;
using mastermind.core.util;
using mastermind.hol.gamedata.models.property;
using Assets.scripts.mastermind.hol.net.clientutil;
using mastermind.core.net;
using mastermind.gamedata.util;

namespace Assets.scripts.mastermind.hol.util
{
    public class ServerLogProvider : IServerLogProvider
    {
        /// <summary>
        /// Membership is tested against the logType string, so these entries are the enum names as
        /// text.
        /// </summary>
        static HashSet<string> SYNCRONOUS_LOG_TYPES = new HashSet<string> {ServerLogType.GameDataUpdateError.ToString(), ServerLogType.FatalError.ToString()};

        List<Dictionary<string, object>> _logQueue;
        /// <summary>
        /// Measures how long queued logs have waited. Start on a running stopwatch has no effect,
        /// so it keeps timing from the first log after a flush. Flush stops it and zeroes it.
        /// </summary>
        Stopwatch _watch;
        
        /// <summary>
        /// Ensures the batching coroutine is started only once, and only when the first queued log
        /// arrives.
        /// </summary>
        bool _initialized;

        public ServerLogProvider()
        {
            _logQueue = new List<Dictionary<string, object>>();
            _watch = new Stopwatch();
        }
        
        // Log to server or console
        public void Log(string logType, string message)
        {
            var dataValues = new Dictionary<string, object>() { { "CLIENT_MESSAGE", message } };
            LogDict(logType, dataValues);
        }

        public void LogDict(string logType, Dictionary<string, object> dataValues)
        {
            CallLogServerCommand (logType, dataValues);
        }

        void CallLogServerCommand (string logType, Dictionary<string, object> dataValues)
        {
            if (SYNCRONOUS_LOG_TYPES.Contains(logType)) {
                new ServerLogCommand(logType, dataValues).StartRequest();
            } else {
                // Each queued entry pairs the type name with its data dictionary, under the keys
                // the batch command receives.
                _logQueue.Add(new Dictionary<string, object>{ { "log_type", logType }, { "log_msg", dataValues } });
                if (!_initialized) {
                    _initialized = true;
                    ThreadHelper.Instance.StartCoroutine(LogBatchCoroutine());
                }
                _watch.Start();
            }
        }

        public void Flush()
        {
            if (_logQueue.Count > 0) {
                // The queue is swapped out before sending, so logs added while the request is in
                // flight go into the fresh list.
                var logsToSend = _logQueue;
                _logQueue = new List<Dictionary<string, object>>();
                
                // reset and stop the wait timer
                _watch.Reset();

                // cache user metadata before we do any async operations to prevent crashes on ios
                var userInfo = new Dictionary<string, string>();
                foreach (var keyValuePair in UserMetadata.UserInfo()) {
                    // Each value comes from a delegate evaluated now, on the calling thread. Null
                    // results are left out of the batch metadata.
                    var value = keyValuePair.Value();
                    if (value != null) {
                        userInfo.Add(keyValuePair.Key, value);
                    }
                }
                new ServerLogBatchCommand(logsToSend, userInfo).StartRequest();
            }
        }
        
        IEnumerator LogBatchCoroutine() 
        {
			while (true) {				
                // The size check is strict: with a limit of 50, a flush happens at 51 queued logs.
                // The time check uses whole seconds, so 2999 ms counts as 2.
                var logIsFull = _logQueue.Count > StaticGameProp.MaxLogQueueCount;
                var logWaitExpired = _logQueue.Count > 0 && // only consider the timer if there are actually logs to send
                    (_watch.ElapsedMilliseconds / 1000) > StaticGameProp.MaxLogQueueSeconds;

                if (logIsFull || logWaitExpired) {
                    Flush();
                }
                
                // Checks run once a second, so a flush can come up to about a second after a limit
                // is crossed.
                yield return new WaitForSeconds (1f);
            }
        }
    }
}
