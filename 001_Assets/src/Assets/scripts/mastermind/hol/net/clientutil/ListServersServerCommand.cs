/*
 * Fetches the list of QA server names from the server-picker host and turns each name into a
 * ServerConfig for the given callback. The base callback is null and ParseServerResult returns
 * null, so after a parsed reply the base skips its status event and CallbackHandler; the local
 * callback is called from ParseServerResult instead. The CallbackHandler override reports failure
 * with an empty list when the request fails before a reply is parsed.
 */
using System;
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.gamedata.util;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.net;
using mastermind.hol.gamedata.net;
using mastermind.hol.gamedata.util;
using Newtonsoft.Json;

namespace Assets.scripts.mastermind.hol.net.clientutil
{
    public class ListServersResponse
    {
        public bool Success { get; set; }
        public List<object> Output { get; set; }
    }

    /// <summary>
    /// Lists QA servers from the host that the shipped settings name. Results go to the local
    /// callback instead of the base callback.
    /// </summary>
    public class ListServersServerCommand : JSONServerCommand
    {
        // The host is named by the shipped settings; AppSettings itself is loaded only after the listing.
        private static string QaServerBase { get { return JsonConvert.DeserializeObject<AppSetting>(UnityEngine.Resources.Load<UnityEngine.TextAsset>(AppSettings.Instance.PersistentSettingsFilename().Split('.')[0]).text).ServerPickerUrl; } }
        private readonly Action<bool, List<ServerConfig>> _localCallback;

        public ListServersServerCommand(Action<bool, List<ServerConfig>> callback)
            : base(null)
        {
            _localCallback = callback;
            Dismissable = !AppSettings.Instance.IsProdEnv();
        }

        #region Properties

        protected override string EndPoint
        {
            // Built from QaServerBase rather than base.EndPoint, so it does not depend on the
            // configured server list. With base B the URL is
            // B/server-picker/clientutil/list-servers.
            get { return string.Format("{0}/server-picker/clientutil/list-servers", QaServerBase); }
        }

        #endregion
        
        protected override CommandResponse ParseServerResult(string response)
        {
            var output = JsonConvert.DeserializeObject<ListServersResponse>(response, new JsonSerializerSettings
            {
                ContractResolver = new HolContractResolver()
            });

            var configs = new List<ServerConfig>();
            if (output.Success)
            {
                foreach (string serverName in output.Output)
                {
                    // All entries are put in the qa group; with base B and name s1 the URL is
                    // B/s1.
                    var config = new ServerConfig
                    {
                        Group = "qa",
                        Name = serverName,
                        Url = string.Format("{0}/{1}", QaServerBase, serverName)
                    };
                    configs.Add(config);
                }
            }

            // Reports true even when output.Success is false; in that case the list is empty.
            _localCallback(true, configs);

            return null;
        }

        protected override void CallbackHandler(bool success, List<IRemoteModel> serverResultObjects)
        {
            base.CallbackHandler(success, serverResultObjects);

            // Reached on transport or serialization failure. The base call has no callback to run,
            // so only the local callback hears of the failure.
            if (!success)
            {
                _localCallback(success, new List<ServerConfig>());
            }
        }
    }
}
