using System;
using System.Collections.Generic;
using System.Text;
using mastermind.hol.gamedata.models.tutorial;
using Assets.scripts.mastermind.hol.util;

namespace mastermind.core.util
{
	/// <summary>
	/// The game's log. Every line goes to the engine console and into a short rolling buffer that
	/// crash reports attach; the *Server variants also hand the line to the registered server log
	/// provider, tagged with its ServerLogType name. Lines logged before a provider is registered
	/// reach the console only.
	/// </summary>
	public static class Logger
	{
		/// <summary>
		/// How many of the latest lines the rolling buffer keeps.
		/// </summary>
		private const int RollingLogLines = 100;

		private static readonly object _lock = new object();
		private static readonly Queue<string> _rollingLog = new Queue<string>();
		private static IServerLogProvider _serverLogProvider;

		public static void RegisterServerLogProvider(IServerLogProvider serverLogProvider)
		{
			_serverLogProvider = serverLogProvider;
		}

		public static void Log(string format, params object[] args)
		{
			string message = FormatMessage(format, args);
			AddToRollingLog("LOG", message);
			UnityEngine.Debug.Log(message);
		}

		public static void Warn(string format, params object[] args)
		{
			string message = FormatMessage(format, args);
			AddToRollingLog("WARN", message);
			UnityEngine.Debug.LogWarning(message);
		}

		public static void Error(string format, params object[] args)
		{
			string message = FormatMessage(format, args);
			AddToRollingLog("ERROR", message);
			UnityEngine.Debug.LogError(message);
		}

		/// <summary>
		/// Logs locally and sends the line to the server as Info.
		/// </summary>
		public static void LogServer(string format, params object[] args)
		{
			LogServerWithType(ServerLogType.Info, format, args);
		}

		/// <summary>
		/// Logs locally as an error and sends the line to the server as Error.
		/// </summary>
		public static void ErrorServer(string format, params object[] args)
		{
			string message = FormatMessage(format, args);
			AddToRollingLog("ERROR", message);
			UnityEngine.Debug.LogError(message);
			SendToServer(ServerLogType.Error, message);
		}

		public static void LogServerWithType(ServerLogType logType, string format, params object[] args)
		{
			string message = FormatMessage(format, args);
			AddToRollingLog(logType.ToString(), message);
			UnityEngine.Debug.Log(message);
			SendToServer(logType, message);
		}

		/// <summary>
		/// A tutorial step's progress goes to the server under the Tutorial type, prefixed with the
		/// step's id so the funnel can be followed per step.
		/// </summary>
		public static void LogTutorialStep(IStaticTutorial step, string format, params object[] args)
		{
			string message = FormatMessage(format, args);
			if (step != null)
			{
				message = string.Format("[step {0}] {1}", step.Id, message);
			}

			AddToRollingLog(ServerLogType.Tutorial.ToString(), message);
			UnityEngine.Debug.Log(message);
			SendToServer(ServerLogType.Tutorial, message);
		}

		/// <summary>
		/// The latest lines, oldest first, one per line. With maxLength above zero only the last
		/// maxLength characters are returned; zero returns the whole buffer.
		/// </summary>
		public static string RollingLog(int maxLength = 0)
		{
			string text;
			lock (_lock)
			{
				text = string.Join("\n", _rollingLog.ToArray());
			}

			if (maxLength > 0 && text.Length > maxLength)
			{
				text = text.Substring(text.Length - maxLength);
			}

			return text;
		}

		/// <summary>
		/// Sends whatever the server log provider still holds in its queue.
		/// </summary>
		public static void Flush()
		{
			if (_serverLogProvider != null)
			{
				_serverLogProvider.Flush();
			}
		}

		private static void SendToServer(ServerLogType logType, string message)
		{
			if (_serverLogProvider != null)
			{
				_serverLogProvider.Log(logType.ToString(), message);
			}
		}

		private static void AddToRollingLog(string level, string message)
		{
			string line = string.Format("{0:HH:mm:ss.fff} {1}: {2}", DateTime.UtcNow, level, message);
			lock (_lock)
			{
				_rollingLog.Enqueue(line);
				while (_rollingLog.Count > RollingLogLines)
				{
					_rollingLog.Dequeue();
				}
			}
		}

		/// <summary>
		/// Without arguments the text is taken as it is, so braces in a plain message are safe. A
		/// format that does not fit its arguments is logged with the arguments appended instead of
		/// throwing.
		/// </summary>
		private static string FormatMessage(string format, object[] args)
		{
			if (format == null)
			{
				format = "null";
			}

			if (args == null || args.Length == 0)
			{
				return format;
			}

			try
			{
				return string.Format(format, args);
			}
			catch (FormatException)
			{
				var builder = new StringBuilder(format);
				foreach (var arg in args)
				{
					builder.Append(", ").Append(arg);
				}

				return builder.ToString();
			}
		}
	}
}
