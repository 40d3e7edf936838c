/*
 * Fetches game metadata from clientutil/get-game-metadata without locking input, with a
 * dismissable error popup outside production. The reply has its own Success/Output shape.
 * ParseServerResult turns it into a CommandResponse whose result list holds only the GameMetadata,
 * and the base CallbackHandler then loads that into RemoteDataModel.
 */
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.gamedata.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.net;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.net;
using mastermind.hol.gamedata.util;
using Newtonsoft.Json;

namespace Assets.scripts.mastermind.hol.net.clientutil
{
    public class GetGameMetadataResponse
    {
        public bool Success;
        public GameMetadata Output;
    }

    public class GetGameMetadataServerCommand : JSONServerCommand
    {
        public GetGameMetadataServerCommand(ServerCommandCallback callback): base(callback)
        {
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
        /// Does not catch JsonReaderException itself. A malformed reply is caught in the base
        /// OnRequestResult, which shows the JSON error popup without calling the callback.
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
