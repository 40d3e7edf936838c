/*
 * Sends a Google Play receipt and signature for validation, then reports success, a retry hint and
 * the raw error code to a PlayerPurchaseCallback. The base gets no callback; LocalCallback
 * replaces it and forwards the fields that ParseServerResult fills in from the parsed response.
 */
using System;
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.gamedata.models.common;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.net;
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net.player
{
    public class PlayerValidatePurchaseGoogle : JSONServerCommand
    {
        /// <summary>
        /// Public so callers can compare the error code handed to their callback against these
        /// values.
        /// </summary>
        public const string IAP_TRANSACTION_ALREADY_PROCESSED = "IAP_TRANSACTION_ALREADY_PROCESSED";
        public const string IAP_RECEIPT_VALUE_MISMATCH = "IAP_RECEIPT_VALUE_MISMATCH";

        private PlayerPurchaseCallback _purchaseCallback;
        private bool _shouldRetry;
        /// <summary>
        /// Error of the last parsed response, passed to the callback as is; null before any
        /// parsing.
        /// </summary>
        private string _errorCode;

        private List<string> _acceptableErrorCodes = new List<string>()
        {IAP_RECEIPT_VALUE_MISMATCH, IAP_TRANSACTION_ALREADY_PROCESSED};

        public PlayerValidatePurchaseGoogle(
            PlayerPurchaseCallback purchaseCallback,
            int id, string base64_reciept, string signature) : base(null, new object[]{id, base64_reciept, signature})
        {
            Dismissable = true;
            _callback = LocalCallback;
            _purchaseCallback = purchaseCallback;
        }

        /// <summary>
        /// Reads the fields as last set by ParseServerResult; before that they hold false and null.
        /// </summary>
        private void LocalCallback(bool success, List<IRemoteModel> serverresultobjects, FlashInfo flashinfo)
        {
            if (_purchaseCallback != null)
            {
                _purchaseCallback(success, _shouldRetry, _errorCode);
            }
        }
        
        protected override CommandResponse ParseServerResult(string response)
        {
            var cr = base.ParseServerResult(response);
            _errorCode = cr.Error;
            // A failure with IAP_RECEIPT_VALUE_MISMATCH gives no retry. A failure with any other
            // code gives a retry. A success never does.
            _shouldRetry = !cr.Success && !_acceptableErrorCodes.Contains(_errorCode);
            
            if (_shouldRetry)
            {
                Logger.LogServerWithType(ServerLogType.Iap, "Iap purchase validation failed with error code [{0}], prompting retry", cr.Error);
            }
            else
            {
                if (!cr.Success)
                {
                    Logger.LogServerWithType(ServerLogType.Iap, "Iap purchase validation failed with acceptable error code [{0}]", cr.Error);
                }        
            }
           
            return cr;
        }
        
        protected override string EndPoint
        {
            get { return string.Format("{0}/{1}", base.EndPoint,"player/validate-purchase-google"); }
        }
    }
}
