/*
 * Shows the popup for a failed server response. Populate cleans the raw response text, treats it
 * as an error code, and looks for a matching entry first in static data and then in a small
 * built-in table. A matching entry fills the labels from localization keys. Without one, the popup
 * shows the cleaned response and the HTTP status. Populate then places the body label below the
 * icon or the title and dispatches ErrorShownSignal. Update reformats the body text on every frame
 * for two countdown codes, so the shown time keeps moving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.mastermind.UI;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.error;
using mastermind.hol.gamedata.net;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.popups
{
    
    public class ErrorPopupView : PopupView
    {
        /// <summary>
        /// Fallback entries, used only when static data has no entry with the same code. They give
        /// these two codes a titled popup with a retry button even without a static entry.
        /// </summary>
        private static Dictionary<string, IStaticErrorString> _embededErrorStrings = new Dictionary<string, IStaticErrorString>()
        {
            {"CONNECTION_FAILED", new StaticErrorString() { BodyText="ERROR_CANTCONNECT_BODY", ButtonFunction=ButtonFunction.RETRY, ButtonText="RETRY_BUTTON", Code="CONNECTION_FAILED", TitleText="ERROR_CANTCONNECT_TITLE"}},
            {"LOGIN_FAILED", new StaticErrorString() { BodyText="ERROR_CANTCONNECT_BODY", ButtonFunction=ButtonFunction.RETRY, ButtonText="RETRY_BUTTON", Code="LOGIN_FAILED", TitleText="ERROR_LOGINFAILED_TITLE"}}
        };
        [SerializeField] public UIButton OkayButton;
        [SerializeField] public UILabel OkayButtonLabel;
        [SerializeField] public UILabel TitleLabel;
        [SerializeField] public UILabel BodyLabel;
        [SerializeField] public UISprite Icon;

        /// <summary>
        /// Set on each Populate call and null when no entry matched. Update reads it on every frame
        /// to decide whether to rewrite the body.
        /// </summary>
        public IStaticErrorString ErrorStringData;

        /// <summary>
        /// Stored from the last Populate call; nothing inside this class reads it.
        /// </summary>
        public global::mastermind.hol.gamedata.net.JSONServerCommand JsonServerCommand;

        /// <summary>
        /// Dispatched once at the end of each Populate, after the labels and layout are final.
        /// </summary>
        internal strange.extensions.signal.impl.Signal ErrorShownSignal = new strange.extensions.signal.impl.Signal();

        public void Populate(global::mastermind.hol.gamedata.net.JSONServerCommand jsonServerCommand, Dictionary<string, string> responseHeaders, string response, bool dismissable = false)
        {           
            //look up the error string by the response code
            response = this.SanitizeResponse(response);
            // Static data is checked first, and its codes are compared with the upper-cased
            // response, so "login_failed" still matches an entry coded LOGIN_FAILED.
            ErrorStringData = StaticDataModel.Instance.GetWhere<IStaticErrorString>(x => x.Code == response.ToUpper()).FirstOrDefault();

            // The built-in table is keyed on the exact sanitized string with no upper-casing, so
            // only an upper-case response matches it.
            if (ErrorStringData == null && _embededErrorStrings.ContainsKey(response))
            {
                ErrorStringData = _embededErrorStrings[response];
            }

            this.JsonServerCommand = jsonServerCommand;
            // Empty when the headers are null or have no STATUS entry.
            var statusCode = this.GetResponseStatus(responseHeaders);
            this.OkayButton.gameObject.SetActive(true);
            if (ErrorStringData != null)
            {
                // The close button shows if either the error entry or the caller allows
                // dismissing.
                CloseButton.gameObject.SetActive(ErrorStringData.Dismissable || dismissable);
                TitleLabel.SetKey(ErrorStringData.TitleText);
                OkayButtonLabel.SetKey(ErrorStringData.ButtonText);
                BodyLabel.SetKey(ErrorStringData.BodyText);

                if (!string.IsNullOrEmpty(ErrorStringData.Icon))
                {
                    Icon.gameObject.SetActive(true);
                    Icon.spriteName = ErrorStringData.Icon;
                    Icon.MakePixelPerfect();
                }
                else
                {
                    // Zero height together with deactivating keeps the icon's size out of the
                    // popup.
                    Icon.height = 0;
                    Icon.gameObject.SetActive(false);
                }
            }
            else
            {
                TitleLabel.text = string.Empty;
                // Unknown codes show raw text. For example, response "TIMEOUT" with status "500
                // Internal Server Error" gives those two values on separate lines.
                BodyLabel.text = string.Format("{0}\n{1}", response, statusCode);
                Icon.height = 0;
                Icon.gameObject.SetActive(false);
                OkayButtonLabel.SetKey("OK_BUTTON");
                CloseButton.gameObject.SetActive(dismissable);
            }

            // With an icon at y = 100 and height 64, the body goes to y = 100 - 64 - 20 = 16, and
            // the popup moves up by round(64 / 2) = 32 from its current position.
            if (Icon.gameObject.activeSelf)
            {
                //place the body label below the icon
                BodyLabel.transform.localPosition = new UnityEngine.Vector3(BodyLabel.transform.localPosition.x, Icon.transform.localPosition.y - Icon.height - 20, BodyLabel.transform.localPosition.z);

                //Center error box with sprite.
                base.gameObject.transform.localPosition = new UnityEngine.Vector3(base.gameObject.transform.localPosition.x, base.gameObject.transform.localPosition.y + (float)Math.Round(Icon.height/2f), base.gameObject.transform.localPosition.z);
            }
            else
            {
                // Without an icon, the same 20-unit gap is measured from the bottom of the title
                // label.
                BodyLabel.transform.localPosition = new UnityEngine.Vector3(BodyLabel.transform.localPosition.x, TitleLabel.transform.localPosition.y - TitleLabel.height - 20, BodyLabel.transform.localPosition.z);
            }

            this.ErrorShownSignal.Dispatch();
        }

        /// <summary>
        /// BodyText is used here as a format string whose {0} receives the time left, and the text
        /// is reapplied every frame so the countdown stays current.
        /// </summary>
        protected override void Update()
        {
            base.Update();
            if (ErrorStringData != null)
            {
                if (ErrorStringData.Code == "HARVESTER_ATTEMPTS_RESET_TIMER")
                {
                    BodyLabel.text = string.Format(ErrorStringData.BodyText, StaticEventDataModel.Instance.GetTimeTillStart("Harvest Dungeons"));
                }
                else if (ErrorStringData.Code == "PERSONAL_BOSS_ATTEMPTS_RESET_TIMER")
                {
                    try
                    {
                        // The personal boss countdown needs the manager's model. When the model is
                        // null, the body keeps its previous text.
                        if (Assets.scripts.mastermind.hol.worldmap_personalboss.models.PersonalbossManager.Instance.Model != null)
                        {
                            BodyLabel.text = string.Format(ErrorStringData.BodyText, StaticEventDataModel.Instance.GetTimeTillStart(Assets.scripts.mastermind.hol.worldmap_personalboss.models.PersonalbossManager.Instance.Model.StaticDungeon.LimitedTag));
                        }
                    }
                    catch (Exception)
                    {
                        //We don't care if this fails. Popup will just display wrong amount until it is refreshed.
                    }
                }
            }
        }

        /// <summary>
        /// Reads the STATUS header and strips the protocol prefix, so "HTTP/1.1 404 Not Found"
        /// becomes "404 Not Found". The result is capped at 128 characters. Null headers or a
        /// missing key give an empty string.
        /// </summary>
        private string GetResponseStatus(Dictionary<string, string> responseHeaders)
        {
            //read the response status so it can be shown with the error
            string statusCode = string.Empty;

            if (responseHeaders != null &&
                responseHeaders.TryGetValue("STATUS", out statusCode))
            {
                statusCode = statusCode.Replace("HTTP/1.0 ", string.Empty);
                statusCode = statusCode.Replace("HTTP/1.1 ", string.Empty);

                //truncate overly long status values
                if (statusCode.Length > 128) statusCode = statusCode.Substring(0, 128);
                return statusCode;
            }

            return string.Empty;
        }

        /// <summary>
        /// A null response becomes the code "NULL_RESPONSE", which then goes through the same
        /// lookup. Double quotes and carriage returns are removed, so a JSON string body such as
        /// "\"LOGIN_FAILED\"\r" matches the code LOGIN_FAILED. The result is cut to 128 characters.
        /// </summary>
        private string SanitizeResponse(string response)
        {
            if (response == null) return "NULL_RESPONSE";

            response = response.Replace("\"", string.Empty);
            response = response.Replace("\r", string.Empty);

            if (response.Length > 128) response = response.Substring(0, 128);

            return response;
        }
    }
}
