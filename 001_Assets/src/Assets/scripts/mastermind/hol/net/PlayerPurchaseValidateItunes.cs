/*
 * Sends an App Store receipt for validation and turns the reply into a success flag plus a retry
 * hint for a PlayerPurchaseCallback. The base class gets no callback; LocalCallback is installed
 * in its place so the caller can receive the extra flag. ParseServerResult derives that flag from
 * the error code and returns the response unchanged.
 */
using System;
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.gamedata.models.common;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.net;
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net
{
    public class PlayerPurchaseValidateItunes : JSONServerCommand
    {
        private PlayerPurchaseCallback _purchaseCallback;
        private bool _shouldRetry;

        /// <summary>
        /// Failures with these codes are treated as final, so no retry is suggested for them.
        /// </summary>
        private List<string> _acceptableErrorCodes = new List<string>()
        {"IAP_RECEIPT_VALUE_MISMATCH", "IAP_TRANSACTION_ALREADY_PROCESSED"};
        
        /// <summary>
        /// Quantity is clamped to at least 1, so 0 or -2 is sent as 1 while 3 stays 3.
        /// </summary>
        public PlayerPurchaseValidateItunes(
            PlayerPurchaseCallback purchaseCallback, 
            int id, int quantity, string base64_reciept) : base(null, new object[]{id, Math.Max(1, quantity), base64_reciept})
        {
            Dismissable = true;
            _callback = LocalCallback;
            _purchaseCallback = purchaseCallback;
        }

        /// <summary>
        /// Reports _shouldRetry as last set by ParseServerResult; until then it holds false.
        /// </summary>
        private void LocalCallback(bool success, List<IRemoteModel> serverresultobjects, FlashInfo flashinfo)
        {
            if (_purchaseCallback != null)
            {
                _purchaseCallback(success, _shouldRetry);
            }
        }
        
        protected override CommandResponse ParseServerResult(string response)
        {
            var cr = base.ParseServerResult(response);

            // Retry is suggested only on failure with an unlisted code. A success, or a failure
            // with IAP_TRANSACTION_ALREADY_PROCESSED, gives false. A failure with a null code
            // gives true, since Contains(null) finds nothing here.
            _shouldRetry = !cr.Success && !_acceptableErrorCodes.Contains(cr.Error);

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
            get { return string.Format("{0}/{1}", base.EndPoint,"player/validate-purchase-itunes"); }
        }
    }
}
