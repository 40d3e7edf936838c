using System.Collections.Generic;
using privevel.core.util;
using privevel.gamedata.util;
using privevel.hol.gamedata.models;
using privevel.hol.gamedata.models.net;
using privevel.hol.gamedata.models.common;
using privevel.hol.gamedata.net;
using privevel.hol.gamedata.util;
using Newtonsoft.Json;

namespace Assets.scripts.privevel.hol.net.clientutil
{
    /// <summary>
    /// The metadata endpoint returns {success, output} instead of the standard command response.
    /// </summary>
    public class GetGameMetadataResponse
    {
        public bool Success;
        public GameMetadata Output;
    }

    public class GetGameMetadataServerCommand : JSONServerCommand
    {
        public GetGameMetadataServerCommand(ServerCommandCallback callback): base(callback)
        {
            // The error popup can be dismissed everywhere except production.
            Dismissable = !AppSettings.Instance.IsProdEnv();
            BlockInput = false;
        }

        #region Properties

        protected override string EndPoint
        {
            get { return string.Format("{0}/{1}", base.EndPoint, "clientutil/get-game-metadata"); }
        }

        #endregion

        /// <summary>
        /// Wraps the metadata in a standard response. A null output gives null result objects, so
        /// the base class does not populate the model.
        /// </summary>
        protected override CommandResponse ParseServerResult(string response)
        {
            var output = JsonConvert.DeserializeObject<GetGameMetadataResponse>(response, new JsonSerializerSettings
            {
                ContractResolver = new HolContractResolver()
            });

            return new CommandResponse
            {
                ClientType  =  "command_response",
                Error       = null,
                Id          =  "0",
                ResultObjects = output.Output != null ? new List<IRemoteModel> { output.Output } : null,
                Success     = output.Success,
            };
        }
    }
}
