/*
 * Base for the JSON endpoint commands. Subclasses supply the URL path, positional params and
 * flags, and StartRequest posts {"params":[...]} with an HMAC-SHA1 signature header through the
 * UnityServerRequest component in the scene. The reply returns on the main thread to
 * OnRequestResult, which parses it with ParseServerResult, retries when the server asks, raises
 * the static status event and hands results to CallbackHandler. CallbackHandler loads models into
 * RemoteDataModel, checks static data, client and manifest versions, forwards any FlashInfo and
 * then calls the caller's callback. Error replies become refill or error popups unless suppressed,
 * and the input lock taken at the start is released at the end.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Assets.scripts.mastermind.hol.battle.model;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.net;
using Assets.scripts.mastermind.hol.popups;
using Assets.scripts.mastermind.hol.tutorial;
using Assets.scripts.mastermind.hol.util;
using mastermind.core.net;
using mastermind.core.util;
using mastermind.gamedata.models.common;
using mastermind.gamedata.util;
using mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.net;
using mastermind.hol.gamedata.util;
using mastermind.hol.main;
using mastermind.hol.popups;
using mastermind.hol.util;
using Newtonsoft.Json;
using strange.extensions.context.impl;
using strange.framework.api;
using UnityEngine;
using CommandResponse = mastermind.hol.gamedata.models.net.CommandResponse;
using Logger = mastermind.core.util.Logger;
using RuntimePlatform = UnityEngine.RuntimePlatform;

namespace mastermind.hol.gamedata.net
{
    public class JSONServerCommand
    {
        #region Members

        /// <summary>
        /// Retries allowed per instance when the server sets RetryRequest. _retryCount is never
        /// reset, so there are at most 4 retries and 5 requests in all.
        /// </summary>
        private const int MAX_RETRY_COUNT = 4;

        /// <summary>
        /// Maximum number of characters of the params JSON written to logs and profiling.
        /// </summary>
        private const int MAX_LOG_STRING_LEN = 200;

        /// <summary>
        /// When true, input is disabled under the EndPoint key in StartRequest and re-enabled under
        /// the same key once the reply is handled.
        /// </summary>
        protected bool BlockInput = true;

        /// <summary>
        /// Set in OnRequestResult before the status event and CallbackHandler run; a retry sets it
        /// to Retry.
        /// </summary>
        public ServerCommandStatus ServerCommandStatus;

        /// <summary>
        /// Static, so subscribers hear about every instance. It is raised for each final parsed
        /// reply and each transport failure, but not for retries, null parse results or JSON reader
        /// exceptions.
        /// </summary>
        public static event ServerCommandStatusCallback ServerCommandStatusReceived;

        protected bool ProfileCommand = true;
        /// <summary>
        /// Stops popups for server error replies and transport failures; a JSON reader exception in
        /// OnRequestResult still shows one.
        /// </summary>
        protected bool SuppressErrorPopup;
        /// <summary>
        /// Skips only the static-data version comparison in CallbackHandler; the client and
        /// manifest checks still run.
        /// </summary>
        protected bool SuppressDataReloadPopup;
        /// <summary>
        /// Lets the generic error popup be dismissed; a 404 status also makes it dismissable.
        /// </summary>
        protected bool Dismissable;
        /// <summary>
        /// When set, it is shown in the generic error popup in place of the server's error text.
        /// </summary>
        protected string ErrorPopupCodeOverride;

        /// <summary>
        /// Nulled by Cancel; CallbackHandler checks it before calling.
        /// </summary>
        protected ServerCommandCallback _callback;

        private object[] _postParams;
        /// <summary>
        /// Kept from the last StartRequest and used for logging in CallbackHandler and for
        /// profiling.
        /// </summary>
        private string _postParamsJson;
        private int _retryCount;

        /// <summary>
        /// Created on first use by Sha1Key and reused by retries of this instance.
        /// </summary>
        private HMACSHA1 _sha1Key;

        #endregion

        #region Constructors

        /// <summary>
        /// A subclass passing new object[] {a, b} hands over that array itself, so the server gets
        /// params [a, b]. Passing nothing gives an empty array, and passing a null array leaves
        /// _postParams null.
        /// </summary>
        public JSONServerCommand(ServerCommandCallback callback, params object[] postParams)
        {
            _callback = callback;
            _postParams = postParams;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// OnRequestResult calls this again for a retry, so the body and signature are rebuilt each
        /// time from the same _postParams.
        /// </summary>
        public void StartRequest()
        {
            if (BlockInput)
            {
                PopupManager.Instance.DisableInput(EndPoint);
            }

            // A null _postParams is sent as an empty list, so the body is always an object with
            // one params key.
            var postData = new Dictionary<string, object[]> { { "params", _postParams ?? new object[] { } } };

            _postParamsJson = string.Empty;
            try
            {
                _postParamsJson = JsonConvert.SerializeObject(postData);
            }
            catch (Exception)
            {
                Logger.Error("{0} - Error serializing JSON postData", this);
                // A serialization failure is reported through CallbackHandler with success false
                // and null results, and the input lock taken above is released before returning.
                CallbackHandler(false, null);
                if (BlockInput)
                {
                    PopupManager.Instance.EnableInput(EndPoint);
                }
                return;
            }

            byte[] requestBytes = Encoding.UTF8.GetBytes(_postParamsJson);

            // The base64 HMAC-SHA1 of the exact body bytes goes in the HoL-Token header, so the
            // body must not change after this point.
            byte[] hash = Sha1Key.ComputeHash(requestBytes);
            string hashString = Convert.ToBase64String(hash);

            IServerRequest requestHelper = null;
            // Looked up in the scene for each request. If none exists, the error is logged and
            // nothing is sent, so no result handling follows.
            requestHelper = GameObject.FindObjectOfType<UnityServerRequest>();
            if (requestHelper == null)
            {
                Logger.Error("The script UnityServerRequest needs to be added as a component to the root game object 'SharedComponents'");
            }

            if (requestHelper != null)
            {
                if (ProfileCommand)
                {
                    ProfilingUtil.Start(ProfilingMetric.JsonServerCommand, string.Format("{0} Start", EndPoint), EndPoint);
                }

                requestHelper.StartRequest(EndPoint, (success, responseHeaders, response) =>
                {
                    // Moves the transport callback to the main thread before the results reach
                    // models or popups.
                    ThreadHelper.DispatchOnMainThread(() =>
                    {
                        OnRequestResult(success, responseHeaders, response);
                    });
                }, GetHeaders(hashString), requestBytes);
            }
        }

        /// <summary>
        /// Only drops the callback. A request in flight still completes, models are still populated
        /// and popups can still appear.
        /// </summary>
        public void Cancel()
        {
            _callback = null;
        }

        #endregion

        #region Private Methods
        
        /// <summary>
        /// Builds headers from UserMetadata's lazily evaluated values and skips any that return
        /// null. HoL-Token is set by indexer, so it replaces any same-named entry.
        /// </summary>
        private Dictionary<string, string> GetHeaders(string hashString)
        {
            var requestHeaders = new Dictionary<string, string>();

            var userInfo = UserMetadata.UserInfo();
            foreach (KeyValuePair<string, Func<string>> valPair in userInfo)
            {
                string headerValue = valPair.Value();
                if (headerValue != null)
                {
                    requestHeaders.Add(valPair.Key, headerValue);
                }
            }

            requestHeaders["HoL-Token"] = hashString;

            return requestHeaders;
        }

        /// <summary>
        /// The key text is read once per instance from a Resources text asset and encoded as UTF-8.
        /// </summary>
        private HMACSHA1 Sha1Key
        {
            get
            {
                if (_sha1Key == null)
                {
                    var key = Resources.Load<TextAsset>("key_hmac").text;

                    var enc = Encoding.UTF8;
                    _sha1Key = new HMACSHA1(enc.GetBytes(key));
                }

                return _sha1Key;
            }
        }

        /// <summary>
        /// The first configured server URL; subclasses append their path, so base U plus
        /// dungeon/enter gives U/dungeon/enter.
        /// </summary>
        protected virtual string EndPoint
        {
            get { return AppSettings.Instance.Settings.ServerUrl[0].Url; }
        }

        /// <summary>
        /// Loads results into RemoteDataModel, then compares versions against the just-loaded
        /// GameMetadata. A mismatch shows an update popup and returns without calling _callback.
        /// Otherwise it may trigger a manifest update, forwards a FlashInfo and calls _callback.
        /// Failures and null results go straight to the callback.
        /// </summary>
        protected virtual void CallbackHandler(bool success, List<IRemoteModel> serverResultObjects)
        {
            Logger.Log("{0} - END ServerCommand success: {1}, serverResultObjects.Count: {2}, {3} ", 
                this, success, serverResultObjects != null ? serverResultObjects.Count : 0, _postParamsJson != null ? _postParamsJson.Truncate(MAX_LOG_STRING_LEN) : "null");

            FlashInfo flashInfo = null;
            if (success && serverResultObjects != null)
            {
                RemoteDataModel.Instance.PopulateModel(serverResultObjects);

                // Check if game data is out of date
                if (StaticDataModel.Instance.Version != null &&
                    RemoteDataModel.Instance.GameMetadata.StaticSqliteVersion != null &&
                    RemoteDataModel.Instance.GameMetadata.StaticSqliteVersion != "local" &&
                    AppSettings.Instance.Settings.DisableDataDownload == false &&
                    SuppressDataReloadPopup == false)
                {
                    string localVersion = StaticDataModel.Instance.Version;
                    string serverVersion = RemoteDataModel.Instance.GameMetadata.StaticSqliteVersion;
                    
                    // With local v1 and server v2 the update popup appears; equal strings fall
                    // through to the client check.
                    if (localVersion != serverVersion)
                    {
                        Logger.LogServer("game data is out of date, from: {0} to {1}", StaticDataModel.Instance.Version, RemoteDataModel.Instance.GameMetadata.StaticSqliteVersion);
                        ShowGameDataUpdatePopup();
                        return;
                    }
                }

                // Runs even when SuppressDataReloadPopup is set.
                if (RemoteDataModel.Instance.GameMetadata.IsClientBundleShortVersionOutOfDate(MMBridge.Instance.GetBundleShortVersion()))
                {
                    Logger.LogServer("Client is out of date, from: {0} to {1}", MMBridge.Instance.GetBundleShortVersion(), RemoteDataModel.Instance.GameMetadata.PlatformBundleShortVersion);
                    ShowClientUpdatePopup();
                    return;
                }

                string newManifestVersion = RemoteDataModel.Instance.GameMetadata.PlatformAssetsVersion;
                // No manifest update is dispatched until AssetLoader holds a manifest version of
                // its own.
                if (AssetLoader.ManifestVersion != null && newManifestVersion != AssetLoader.ManifestVersion)
                {
                    var context = Context.firstContext as SignalContext;
                    if (context != null)
                    {
                        context.injectionBinder.GetInstance<UpdateManifestSignal>().Dispatch();
                    }
                }

                // Only the exact FlashInfo type matches, not subclasses. The loop stops at the
                // first match only when a SignalContext exists; otherwise later FlashInfo objects
                // overwrite flashInfo.
                foreach (IRemoteModel serverResultObject in serverResultObjects)
                {
                    if (serverResultObject.GetType() == typeof(FlashInfo))
                    {
                        flashInfo = (FlashInfo)serverResultObject;
                        var context = Context.firstContext as SignalContext;
                        if (context != null)
                        {
                            context.injectionBinder.GetInstance<UpdateFlashInfoSignal>().Dispatch(flashInfo);
                            break;
                        }
                    }
                }
            }

            // flashInfo stays null on failure or when no FlashInfo was returned.
            if (_callback != null)
            {
                _callback(success, serverResultObjects, flashInfo);
            }
        }

        /// <summary>
        /// success here means the transport succeeded; the server's own Success flag is read from
        /// the parsed CommandResponse.
        /// </summary>
        private void OnRequestResult(bool success, Dictionary<string, string> responseHeaders, byte[] response)
        {
            if (ProfileCommand)
            {
                ProfilingUtil.CompleteServer(ProfilingMetric.JsonServerCommand, string.Format("{0} Complete, {1}, success: {2}", EndPoint, _postParamsJson.Truncate(MAX_LOG_STRING_LEN), success), EndPoint);
            }

            if (success)
            {
                string responseString = Encoding.UTF8.GetString(response);
                try
                {
                    // An override may return null, which skips the status event and
                    // CallbackHandler and leaves only the input re-enable below.
                    CommandResponse serverResult = ParseServerResult(responseString);
                    if (serverResult != null)
                    {
                        // With _retryCount at 3 one more retry is made; at 4 the reply is treated
                        // as final even if it still asks for a retry.
                        if (serverResult.RetryRequest && _retryCount < MAX_RETRY_COUNT)
                        {
                            _retryCount++;
                            ServerCommandStatus = ServerCommandStatus.Retry;
                            StartRequest();
                            // Returning here skips the input re-enable below; the retried
                            // request's reply reaches it later.
                            return;
                        }
                        else
                        {
                            // The server's Success flag maps to Success or Error, and listeners
                            // get it before CallbackHandler runs.
                            ServerCommandStatus = ServerCommandStatus.Success;
                            if (!serverResult.Success)
                            {
                                ServerCommandStatus = ServerCommandStatus.Error;
                            }

                            if (ServerCommandStatusReceived != null)
                            {
                                ServerCommandStatusReceived(this, ServerCommandStatus);
                            }

                            CallbackHandler(serverResult.Success, serverResult.ResultObjects);

                            // The popup comes after the callback, so callers run before the error
                            // is shown.
                            if (!serverResult.Success && !SuppressErrorPopup)
                            {
                                ShowErrorPopup(responseHeaders, serverResult.Error);
                            }
                        }
                    }
                }
                catch (JsonReaderException e)
                {
                    // Reached when an override parses without catching, since the base parser
                    // catches its own errors. No status event or callback happens, and
                    // SuppressErrorPopup does not apply.
                    ShowErrorPopup(responseHeaders, "JSON_READER_EXCEPTION");
                    Logger.Error("JSON_READER_EXCEPTION for response string: {0} with exception: {1}", responseString, e);
                }
            }
            else
            {
                string responseString = Encoding.UTF8.GetString(response);
                ServerCommandStatus = ServerCommandStatus.Error;
                // CONNECTION_FAILED is the body UnityServerRequest substitutes for any WWW error,
                // so its transport failures get the ConnectionFailed status.
                if (responseString == "CONNECTION_FAILED")
                {
                    ServerCommandStatus = ServerCommandStatus.ConnectionFailed;
                }

                if (ServerCommandStatusReceived != null)
                {
                    ServerCommandStatusReceived(this, ServerCommandStatus);
                }

                // Failures pass an empty list rather than null.
                CallbackHandler(false, new List<IRemoteModel>());

                if (!SuppressErrorPopup)
                {
                    ShowErrorPopup(responseHeaders, responseString);
                }
            }

            if (BlockInput)
            {
                PopupManager.Instance.EnableInput(EndPoint);
            }
        }

        /// <summary>
        /// The first matching phrase wins. The four energy phrases match case-sensitively, and the
        /// KOH code is matched after lowering case. A match opens the refill popup for that
        /// resource; anything else gets the generic error popup.
        /// </summary>
        private void ShowErrorPopup(Dictionary<string, string> responseHeaders, string response)
        {
            Logger.Error("JSONServerCommand: ShowErrorPopup for response: {0}", response);
            if (response.Contains("not enough energy"))
            {
                var popup = PopupManager.Instance.LoadPopup<RefillEnergyPopupView>(Popups.RefillEnergy, false);
                popup.Populate(RemoteDataModel.Instance.Player, ResourceType.Energy, true);
            }
            else if (response.Contains("not enough stamina"))
            {
                var popup = PopupManager.Instance.LoadPopup<RefillEnergyPopupView>(Popups.RefillEnergy, false);
                popup.Populate(RemoteDataModel.Instance.Player, ResourceType.Stamina, true);
            }
            else if (response.Contains("not enough spirit"))
            {
                var popup = PopupManager.Instance.LoadPopup<RefillEnergyPopupView>(Popups.RefillEnergy, false);
                popup.Populate(RemoteDataModel.Instance.Player, ResourceType.Spirit, true);
            }
            else if (response.Contains("not enough raid boss energy"))
            {
                var popup = PopupManager.Instance.LoadPopup<RefillEnergyPopupView>(Popups.RefillEnergy, false);
                popup.Populate(RemoteDataModel.Instance.Player, ResourceType.RaidBossEnergy, true);
            }
            else if (response.ToLower().Contains("not_enough_koh_energy"))
            {
                var popup = PopupManager.Instance.LoadPopup<RefillEnergyPopupView>(Popups.RefillEnergy, false);
                popup.Populate(RemoteDataModel.Instance.Player, ResourceType.KohEnergy, true);
            }
            else
            {
                var popup = PopupManager.Instance.LoadPopup<ErrorPopupView>(Popups.Error, false);
                // A STATUS header containing 404 makes the popup dismissable even when Dismissable
                // is false.
                var statusIs404 = responseHeaders.ContainsKey("STATUS") && responseHeaders["STATUS"].Contains("404"); 
                popup.Populate(this, responseHeaders, ErrorPopupCodeOverride ?? response, Dismissable || statusIs404);
            }
        }

        private void ShowGameDataUpdatePopup()
        {
            var context = Context.firstContext as SignalContext;
            if (context != null)
            {
                var tutorialController = context.injectionBinder.GetInstance<ITutorialController>();
                if (tutorialController != null && tutorialController.HasActiveTutorial)
                {
                    tutorialController.Hide();
                }
            }

            PopupManager.Instance.LoadPopup<GameUpdatedPopupView>(Popups.GameUpdatedPopupView, false);
        }

        private void ShowClientUpdatePopup()
        {
            PopupManager.Instance.LoadPopup<ClientUpdatedPopupView>(Popups.ClientUpdatedPopupView, false);
        }

        /// <summary>
        /// Default parser, which uses HolServerModelConverter for the result models. A malformed
        /// reply becomes a CommandResponse carrying only Error JSON_READER_EXCEPTION; its Success
        /// stays false, which leads to the error popup.
        /// </summary>
        protected virtual CommandResponse ParseServerResult(string response)
        {
            try
            {
                return JsonConvert.DeserializeObject<CommandResponse>(response, new JsonSerializerSettings
                {
                    ContractResolver = new HolContractResolver(),
                    NullValueHandling = NullValueHandling.Ignore,
                    Converters = new List<JsonConverter> { new HolServerModelConverter() },
                });
            }
            catch (JsonReaderException)
            {
                return new CommandResponse
                {
                    Error = "JSON_READER_EXCEPTION",
                };
            }
        }

        #endregion
    }
}
