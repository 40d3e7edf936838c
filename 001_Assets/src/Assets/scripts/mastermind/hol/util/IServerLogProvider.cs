using System.Collections.Generic;

namespace Assets.scripts.mastermind.hol.util
{
    /// <summary>
    /// Where the Logger's server lines go. logType is the ServerLogType member name.
    /// </summary>
    public interface IServerLogProvider
    {
        void Log(string logType, string message);
        void LogDict(string logType, Dictionary<string, object> dataValues);
        void Flush();
    }
}
