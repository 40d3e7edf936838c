/*
 * Debug command that posts to the same metadata endpoint as GetGameMetadataServerCommand, then
 * overwrites AndBundleShortVersion and IosBundleShortVersion before the base class sees the
 * result. The base populates RemoteDataModel with the altered metadata, so the client version
 * check in CallbackHandler compares against 99.99.99.
 */
using System.Collections.Generic;
using Assets.scripts.mastermind.hol.net.clientutil;
using mastermind.core.util;
using mastermind.gamedata.util;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.net;
using mastermind.hol.gamedata.net;
using mastermind.hol.gamedata.util;
using Newtonsoft.Json;

namespace Assets.scripts.mastermind.hol.net.debuging
{
    /// <summary>
    /// Fetches real metadata but sets both bundle versions to 99.99.99. This should drive the
    /// client-out-of-date path in CallbackHandler.
    /// </summary>
    internal class TestForceClientUpdate : JSONServerCommand
    {
        #region Constructors

        /// <summary>
        /// BlockInput keeps its default of true here, so input stays disabled until the response is
        /// handled.
        /// </summary>
        public TestForceClientUpdate(ServerCommandCallback callback, object[] postParams = null)
            : base(callback, postParams)
        {
        }

        #endregion

        #region Properties

        protected override string EndPoint
        {
            get { return string.Format("{0}/{1}", base.EndPoint, "clientutil/get-game-metadata"); }
        }

        #endregion

        protected override CommandResponse ParseServerResult(string response)
        {
            // This parser has no catch for JsonReaderException, so invalid JSON reaches
            // OnRequestResult, which shows the JSON_READER_EXCEPTION popup.
            var output = JsonConvert.DeserializeObject<GetGameMetadataResponse>(response, new JsonSerializerSettings
            {
                ContractResolver = new HolContractResolver()
            });

            // A null return also skips the status event and the error popup.
            if (output.Success && output.Output != null)
            {
                output.Output.AndBundleShortVersion = "99.99.99";
                output.Output.IosBundleShortVersion = "99.99.99";
                // RetryRequest keeps its default, so the base never retries this command.
                return new CommandResponse
                {
                    Success = true,
                    ResultObjects = new List<IRemoteModel> { output.Output }
                };
            }

            // Returning null for a failed or empty response means no callback fires.
            return null;
        }
    }
}
