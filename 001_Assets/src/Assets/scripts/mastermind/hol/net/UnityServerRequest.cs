/*
 * Unity transport used by JSONServerCommand. StartRequest launches a coroutine that posts the
 * bytes with WWW, polls the request once per frame while reporting progress, and then calls the
 * callback with a success flag, the response headers and the body. On any WWW error the body is
 * replaced by the marker text CONNECTION_FAILED, which JSONServerCommand maps to its
 * connection-failed status.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using mastermind.core.net;
using mastermind.core.util;
using UnityEngine;
using Logger = mastermind.core.util.Logger;

namespace Assets.scripts.mastermind.hol.net
{
    public class UnityServerRequest : MonoBehaviour, IServerRequest
    {
        #region Public Methods

        public void StartRequest(string url, RequestCallback callback, Dictionary<string, string> requestHeaders, byte[] postBytes, ProgressCallback progressCallback = null)
        {
            StartCoroutine(StartWWW(url, callback, requestHeaders, postBytes, progressCallback));
        }

        public IEnumerator StartWWW(string url, RequestCallback callback, Dictionary<string, string> requestHeaders, byte[] postBytes, ProgressCallback progressCallback = null)
        {
            if (requestHeaders != null)
            {
                // Modifies the caller's dictionary in place; when the headers are null, no content
                // type is added.
                requestHeaders.Add("Content-Type", "application/json");
            }

            var www = new WWW(url, postBytes, requestHeaders);
            while (www.isDone == false)
            {
                if (progressCallback != null)
                {
                    // Reports download progress first and upload progress second, each time the
                    // coroutine resumes.
                    progressCallback(www.progress, www.uploadProgress);
                }

                yield return null;
            }

            if (string.IsNullOrEmpty(www.error))
            {
                callback(true, www.responseHeaders, www.bytes);
            }
            else
            {
                string statusCode;
                // STATUS is the same header the error popup checks for a 404.
                Logger.Error("Error when calling url: {0} with message: {1} and status: {2}", url, www.error, www.responseHeaders.TryGetValue("STATUS", out statusCode) ? statusCode : null);
                callback(false, www.responseHeaders, System.Text.Encoding.UTF8.GetBytes("CONNECTION_FAILED"));
            }
        }

        #endregion
    }
}
