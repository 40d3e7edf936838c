/*
 * Counts memory warnings, schedules an asset cache flush for each one, and logs the running count
 * with memory reports. The log goes to the server or stays local, depending on a debug setting.
 */
namespace Assets.scripts.mastermind.hol.main.controller {
    using global::mastermind.hol.common;
    using global::mastermind.hol.util;
    using strange.extensions.command.impl;
    using global::mastermind.core.util;

    public class MemoryWarningCommand : Command {
		/// <summary>
		/// Static, so the count builds up across every command instance for the whole process and
		/// is never reset.
		/// </summary>
		private static int _memoryWarningCount = 0;

		[Inject]
		public IAssetLoader AssetLoader {
			get;
			set;
		}

		public override void Execute() {
			_memoryWarningCount++;

			AssetLoader.ScheduleCacheFlush();

			// With debug memory warnings off, the report goes to the server as a performance log;
			// with them on, it is only logged locally.
			if (!AppSettings.Instance.Settings.DebugMemoryWarningsEnabled) {
				Logger.LogServerWithType(ServerLogType.Performance, "num warns {0}, bytes used: {1}, sys mem stats: {2}",
					_memoryWarningCount, MMBridge.Instance.GetMemoryReportBytes(), MMBridge.Instance.GetSystemMemoryStatsReportBytes());
			} else {
                Logger.Log("DEBUG_CLIENT_DUNGEON_LOAD :: num warns {0}, bytes used: {1}, sys mem stats: {2}",
                    _memoryWarningCount, MMBridge.Instance.GetMemoryReportBytes(), MMBridge.Instance.GetSystemMemoryStatsReportBytes());
			}
		}
    }
}
