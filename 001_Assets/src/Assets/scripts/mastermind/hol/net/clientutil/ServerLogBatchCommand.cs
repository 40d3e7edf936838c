/*
 * Sends a batch of log entries plus extra header values, as two positional params, to
 * clientutil/batch-log-msg. It does not block input, show error popups or profile. Because
 * ParseServerResult returns null, no reply is parsed, no status event fires and no callback runs.
 */
using System.Collections.Generic;
using mastermind.gamedata.util;
using mastermind.hol.gamedata.models.net;
using mastermind.hol.gamedata.net;
using mastermind.hol.gamedata.util;
using Newtonsoft.Json;

namespace Assets.scripts.mastermind.hol.net.clientutil
{
    public class ServerLogBatchCommand : JSONServerCommand
    {
        public ServerLogBatchCommand(List<Dictionary<string, object>> data, Dictionary<string, string> headers): base(null, new object[] {data, headers})
        {
            BlockInput = false;
            SuppressErrorPopup = true;
            ProfileCommand = false;
        }

        #region Properties

        protected override string EndPoint
        {
            get { return string.Format("{0}/{1}", base.EndPoint, "clientutil/batch-log-msg"); }
        }

        #endregion

        protected override CommandResponse ParseServerResult(string response)
        {
            return null;
        }
    }
}
