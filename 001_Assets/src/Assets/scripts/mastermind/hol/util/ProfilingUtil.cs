/*
 * Named stopwatches for load-time profiling, keyed by metric and an optional secondary key. Start
 * creates or restarts a timer. Mark and Lap read it without stopping it, and Complete stops it and
 * resets it to zero. Values can be logged directly, or stored as string pairs on the timer and
 * later sent as one JSON object. Each metric maps to its own server log type. Every call other
 * than Start needs a prior Start for the same metric and key: the reading methods log an error and
 * return 0 without one, while the Store and Send methods do nothing.
 */
using System.Diagnostics;
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.gamedata.util;
using mastermind.hol.util;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.util
{
    public class ProfilingUtil
    {
        /// <summary>
        /// Per-timer state: a stopwatch, the elapsed reading at the last lap, and string data that
        /// lives across restarts.
        /// </summary>
        public class ProfilingObject
        {
            public Stopwatch Stopwatch;
            /// <summary>
            /// Lap baseline, in stopwatch milliseconds.
            /// </summary>
            double _lapElapsedMilliseconds;

            Dictionary<string,string> _dataPairs = new Dictionary<string,string>();
            public Dictionary<string, string> DataPairs {
                get { return _dataPairs; }
                private set { _dataPairs = value; }
            }
            
            public void SetData(string key, string value)
            {
                // Setting an existing key overwrites its value instead of throwing.
                if (_dataPairs.ContainsKey(key)) {
                    _dataPairs[key] = value;
                } else {
                    _dataPairs.Add(key, value);
                }
            }
            
            public void ClearData()
            {
                _dataPairs.Clear();
            }

            /// <summary>
            /// Returns the milliseconds since the previous lap, or since the start for the first
            /// lap. The lap baseline is reset by Start.
            /// </summary>
            public double Lap()
            {
                // With the stopwatch at 500 ms and the baseline at 200, this returns 300 and moves
                // the baseline to 500.
                var time = Stopwatch.ElapsedMilliseconds - _lapElapsedMilliseconds;
                _lapElapsedMilliseconds = Stopwatch.ElapsedMilliseconds;
                return time;
            }
        }

        const string DefaultKey = "default";
        /// <summary>
        /// Timers for one metric are kept apart by secondary key, so parallel timings of the same
        /// metric need different keys.
        /// </summary>
        static readonly DefaultDictionary<ProfilingMetric, Dictionary<string, ProfilingObject>> _profilingObjects;

        static ProfilingUtil()
        {
            _profilingObjects = new DefaultDictionary<ProfilingMetric, Dictionary<string, ProfilingObject>>();
        }

        public static void Start(ProfilingMetric metric, string message, string secondaryKey = DefaultKey)
        {
            ProfilingObject profilingObject;
            // The first Start for a metric/key pair creates the timer. A repeat Start stops and
            // zeroes the stopwatch, then calls Lap so the baseline drops back to 0. Stored data
            // pairs are kept on a restart.
            if (!_profilingObjects[metric].TryGetValue(secondaryKey, out profilingObject)) {
                profilingObject = new ProfilingObject();
                profilingObject.Stopwatch = new Stopwatch();
                _profilingObjects[metric][secondaryKey] = profilingObject;
            } else {
                profilingObject.Stopwatch.Stop();
                profilingObject.Stopwatch.Reset();
                profilingObject.Lap();
            }
            profilingObject.Stopwatch.Start();
        }
        
        public static double Mark(ProfilingMetric metric, string message, string secondaryKey = DefaultKey)
        {
            ProfilingObject profilingObject;
            if (_profilingObjects[metric].TryGetValue(secondaryKey, out profilingObject)) {
                // Reads the running time without stopping it; message is not used.
                return profilingObject.Stopwatch.ElapsedMilliseconds;
            }
            Logger.Error("no profiler started for metric: {0} key: {1}", metric, secondaryKey);
            return 0;
        }

        public static double Lap(ProfilingMetric metric, string secondaryKey = DefaultKey)
        {
            ProfilingObject profilingObject;
            if (_profilingObjects[metric].TryGetValue(secondaryKey, out profilingObject)) {
                return profilingObject.Lap();
            }
            Logger.Error("no profiler started for metric: {0} key: {1}", metric, secondaryKey);
            return 0;
        }

        public static double Complete(ProfilingMetric metric, string message, string secondaryKey = DefaultKey)
        {
            ProfilingObject profilingObject;
            if (_profilingObjects[metric].TryGetValue(secondaryKey, out profilingObject)) {
                // Stop, read, then reset. The timer object stays registered, so a later Mark
                // returns 0 without an error, and its stored data can still be sent.
                profilingObject.Stopwatch.Stop();
                var elapsedMs = (double)profilingObject.Stopwatch.ElapsedMilliseconds;
                profilingObject.Stopwatch.Reset();
                return elapsedMs;
            }
            Logger.Error("no profiler started for metric: {0} key: {1}", metric, secondaryKey);
            return 0;
        }

        public static void StartServer(ProfilingMetric metric, string message)
        {
            // Server variants always use the default secondary key.
            Start(metric, message, DefaultKey);
            LogProfileServer(metric, message);
        }
        public static void StartStopwatch(ProfilingMetric metric, string message, string secondaryKey = DefaultKey)
        {
            Start(metric, message, secondaryKey);
        }

        public static void MarkServer(ProfilingMetric metric, string message)
        {
            var elapsedMs = Mark(metric, message, DefaultKey);
            // For example, "dungeon ready, 1240ms" under the metric's log type.
            LogProfileServer(metric, "{0}, {1}ms", message, elapsedMs);
        }

        public static void SendDataToServer(ProfilingMetric metric, string secondaryKey = DefaultKey)
        {
            ProfilingObject profilingObject;
            if (_profilingObjects[metric].TryGetValue(secondaryKey, out profilingObject)) {
                // The pairs serialize as a flat JSON object, e.g. {"load":"120","mem":"..."}.
                var data = Newtonsoft.Json.JsonConvert.SerializeObject(profilingObject.DataPairs);
                LogProfileServer(metric, data);
            } 
        }

        public static void LogDataToConsole(ProfilingMetric metric, string secondaryKey = DefaultKey)
        {
            ProfilingObject profilingObject;
            if (_profilingObjects[metric].TryGetValue(secondaryKey, out profilingObject)) {
                var data = Newtonsoft.Json.JsonConvert.SerializeObject(profilingObject.DataPairs);
                LogProfileConsole(metric, data);
            }
        }

        public static void StoreData(ProfilingMetric metric, string key, string value, string secondaryKey = DefaultKey)
        {
            ProfilingObject profilingObject;
            if (_profilingObjects[metric].TryGetValue(secondaryKey, out profilingObject)) {
                // Does nothing unless Start was called for this metric and key.
                profilingObject.SetData(key, value);
            }
        }        
        
        public static void StoreMarkData(ProfilingMetric metric, string key, string secondaryKey = DefaultKey)
        {
            ProfilingObject profilingObject;
            if (_profilingObjects[metric].TryGetValue(secondaryKey, out profilingObject)) {
                // Stores the running total since Start, as text.
                double elapsedMs = Mark(metric, string.Empty, secondaryKey);
                profilingObject.SetData(key, elapsedMs.ToString()); 
            }
        }

        public static void StoreLapData(ProfilingMetric metric, string key, string secondaryKey = DefaultKey)
        {
            ProfilingObject profilingObject;
            if (_profilingObjects[metric].TryGetValue(secondaryKey, out profilingObject)) {
                // Stores the time since the previous lap and advances the lap baseline, so
                // consecutive calls record segment lengths rather than running totals.
                double elapsedMs = Lap(metric, secondaryKey);
                profilingObject.SetData(key, elapsedMs.ToString()); 
            }
        }

        public static void CompleteServer(ProfilingMetric metric, string message, string secondaryKey = DefaultKey)
        {
            var elapsedMs = Complete(metric, message, secondaryKey);
            LogProfileServer(metric, "{0}, {1}ms", message, elapsedMs);
        }

        // Call MarkMemoryUsageServer, StoreMemoryUsageData or both as needed
        public static void MarkMemoryUsageServer(ProfilingMetric metric, string message)
        {
            // Logs immediately and needs no started timer, unlike StoreMemoryUsageData.
            LogProfileServer(metric, "CLIENT_MEMORY_USAGE - {0}, {1}bytes", message, MMBridge.Instance.GetMemoryReportBytes());
        }

        public static void StoreMemoryUsageData(ProfilingMetric metric, string key, string secondaryKey = DefaultKey)
        {
            ProfilingObject profilingObject;
            if (_profilingObjects[metric].TryGetValue(secondaryKey, out profilingObject)) {
                profilingObject.SetData(key, MMBridge.Instance.GetMemoryReportBytes()); 
            }
        }

        static void LogProfileServer(ProfilingMetric metric, string format, params object[] values)
        {
            var serverLogType = GetServerLogType(metric);
            Logger.LogServerWithType(serverLogType, format, values);
        }
        
        static void LogProfileConsole(ProfilingMetric metric, string format, params object[] values)
        {
            var serverLogType = GetServerLogType(metric);
            Logger.Log("{0} :: {1}", serverLogType, format, values);
        }

        /// <summary>
        /// Metrics without a dedicated case fall back to the Info log type.
        /// </summary>
        static ServerLogType GetServerLogType(ProfilingMetric metric)
        {
            ServerLogType lt;
            switch (metric) {
                case ProfilingMetric.StartupLoad:
                    lt = ServerLogType.StartupLoadProfiling;
                    break;
                case ProfilingMetric.DungeonLoad:
                    lt = ServerLogType.DungeonLoadProfiling;
                    break;                
                case ProfilingMetric.ConfigureBattle:
                    lt = ServerLogType.ConfigureBattleProfiling;
                    break;
                case ProfilingMetric.AssetCacheFlush:
                    lt = ServerLogType.AssetCacheFlushProfiling;
                    break;
                case ProfilingMetric.JsonServerCommand:
                    lt = ServerLogType.JsonServerCommandProfiling;
                    break;                    
                case ProfilingMetric.AssetLoader:
                    lt = ServerLogType.AssetLoaderProfiling;
                    break;                    
                default:
                    lt = ServerLogType.Info;
                    break;
            }
            return lt;
        }
    }
}
