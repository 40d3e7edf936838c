/*
 * Wraps one PubNub connection as a lazily created shared client that fetches channel history,
 * publishes, subscribes and unsubscribes, and keeps a newest-first message cache per channel.
 * Every network call is wrapped in an action and appended to a queue. A coroutine started by
 * Initialize runs those actions one at a time: each action sets _requestInProgress, and only its
 * PubNub callbacks clear it. History results, published messages and live subscription messages
 * all pass through AddMessagesForChannel, so reads can be served from the cache within a
 * 600-second window. Subscribe times are kept the same way, so a repeated subscribe within that
 * window returns at once, and live messages are also raised through MessageReceived.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PubNubMessaging.Core;
using Assets.scripts.mastermind.hol.chat;
using mastermind.core.util;
using mastermind.hol.gamedata.models.chat;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using mastermind.gamedata.util;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.chat
{
    public class MMPubnubClient : IPubSubClient
    {
        /// <summary>
        /// Seconds a successful "Connected" subscribe stays valid; a repeat Subscribe inside this
        /// window reports success without sending a request.
        /// </summary>
        private const int SubscribeTimeoutSeconds = 600;
        /// <summary>
        /// Seconds a history fetch stays fresh before MessagesForChannel asks PubNub again.
        /// </summary>
        private const int HistoryTimeoutSeconds = 600;
        /// <summary>
        /// Cap on cached messages per channel; AddMessagesForChannel keeps only this many of the
        /// newest.
        /// </summary>
        private const int HistoryMaxNumMessages = 150;

        private Pubnub _pubnub;
        /// <summary>
        /// Set by each queued action when it starts its PubNub call and cleared in that call's
        /// final callbacks; ProcessRequestQueue starts no further action while it is true.
        /// </summary>
        private bool _requestInProgress = false;
        /// <summary>
        /// FIFO of pending PubNub calls; index 0 runs next.
        /// </summary>
        private List<Action> _requestQueue = new List<Action>();
        private string _pubKey;
        private string _subKey;
        private string _secretKey;
        private IPubsubMessageMapping _classMap;
        /// <summary>
        /// Channel name to Unix time of the last history fetch that parsed successfully.
        /// </summary>
        private Dictionary<string, int> _historyMap = new Dictionary<string, int>();
        /// <summary>
        /// Per-channel cache, distinct by Id, sorted newest first, at most HistoryMaxNumMessages
        /// entries; it holds messages of every type, and readers filter by exact type.
        /// </summary>
        private Dictionary<string, List<IPubSubMessage>> _channelMessages = new Dictionary<string, List<IPubSubMessage>>();
        /// <summary>
        /// Channel name to Unix time of the last subscribe that reported "Connected"; the entry is
        /// removed on a successful unsubscribe.
        /// </summary>
        private Dictionary<string, int> _subscribeMap = new Dictionary<string, int>();
        private bool _isInitialized = false;

        public event MessageReceivedHandler<IPubSubMessage> MessageReceived;

        private static IPubSubClient _instance;
        /// <summary>
        /// Created on first access with no keys; queued requests only run once Initialize has
        /// started the coroutine that drains the queue.
        /// </summary>
        public static IPubSubClient Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new MMPubnubClient();
                }
                return _instance;
            }
        }

        public MMPubnubClient()
        {

        }

        public void Initialize(string pubKey, string subKey, string secretKey, IPubsubMessageMapping classMap)
        {
            // Only the first call takes effect; later calls keep the earlier keys and mapping and
            // start no second queue coroutine.
            if (_isInitialized)
            {
                return;
            }
            _isInitialized = true;

            _pubKey = pubKey;
            _subKey = subKey;
            _secretKey = secretKey;
            _classMap = classMap;

            _pubnub = new Pubnub(_pubKey, _subKey, _secretKey);
            _pubnub.PubnubLogLevel = PubNubMessaging.Core.LoggingMethod.Level.Error;
            // PubNub identifies this client by the device identifier.
            _pubnub.SessionUUID = MMDeviceIdentifier.DeviceIdentifier;

            // Starts the single loop that drains _requestQueue; requests enqueued before this
            // point wait in the list until it runs.
            ThreadHelper.Instance.StartCoroutine(ProcessRequestQueue());
        }

        public void Close()
        {
            // Uses _pubnub, which exists only after Initialize.
            _pubnub.EndPendingRequests();
        }

        public void MessagesForChannels<T>(List<string> channelNames, int countPerChannel, Action<List<T>> callback) where T : IPubSubMessage
        {
            // Duplicate names are merged, so each distinct channel is fetched once and counted
            // once toward total.
            HashSet<string> channelSet = new HashSet<string>(channelNames);
            int channelIndex = 0;
            int total = channelSet.Count;
            var allMessages = new List<T>();
            // Latest result per channel, by its place in the set; a channel that reports again
            // replaces its earlier result, and the merged callback runs again with the refreshed data.
            var channelResults = new Dictionary<int, List<T>>();
            foreach (var channelName in channelSet)
            {
                var channelKey = channelIndex++;
                MessagesForChannel<T>(channelName, countPerChannel, (success, messages) =>
                {
                    // A failed report only fills an empty slot, so a later failure never replaces
                    // messages a channel already delivered; cached data followed by a failed fetch
                    // keeps the cached list.
                    if (success || !channelResults.ContainsKey(channelKey))
                    {
                        channelResults[channelKey] = messages;
                    }

                    // Fires only once every distinct channel has reported at least once, then
                    // again on each later report; an empty channel list never fires. Example: if
                    // channels A and B both have stale caches, the merged callback runs after B's
                    // cached report, again after A's fetch, and again after B's fetch.
                    if (channelResults.Count == total)
                    {
                        // Messages from all channels are merged newest first by TimeCreated, with
                        // no de-duplication across channels.
                        allMessages = channelResults.Values.SelectMany((x) => x).OrderByDescending((x) => x.TimeCreated).ToList();
                        callback(allMessages);
                    }
                });
            }
        }

        public void MessagesForChannel<T>(string channelName, int count, Action<bool, List<T>> callback) where T : IPubSubMessage
        {
            // An empty name answers with failure and an empty list without touching the queue;
            // this is the only path that checks callback for null, so other paths need a non-null
            // callback.
            if (string.IsNullOrEmpty(channelName))
            {
                if (callback != null)
                {
                    callback(false, new List<T>());
                }
                return;
            }

            // Fetches when there is no fetch time, no cached list, or the last fetch is more than
            // 600 seconds old. Example: after a fetch at 1000, a call at 1500 is served from cache
            // (1600 is not below 1500), while a call at 1700 fetches again.
            if (!_historyMap.ContainsKey(channelName) || (_historyMap[channelName] + HistoryTimeoutSeconds) < MmDateTime.Now.UnixTime || !_channelMessages.ContainsKey(channelName))
            {
                // A stale cache is reported at once and the fresh result follows later, so the
                // callback runs twice on this path.
                if (_channelMessages.ContainsKey(channelName))
                {
                    // Exact type match: subclasses of T and other message types in the channel are
                    // left out.
                    callback(true, _channelMessages[channelName].Where((x) => (x.GetType() == typeof(T))).Cast<T>().ToList());
                }

                EnqueueRequest(() =>
                {
                    _requestInProgress = true;
                    _pubnub.DetailedHistory<string>(channelName, count,
                        (response) =>
                        {
                            // Parses the raw history using _classMap; null reports failure and
                            // leaves _historyMap unchanged, so the next call fetches again.
                            var messageResponse = MMPubnubHistoryResponse.FromResponse(response, _classMap);
                            if (messageResponse != null)
                            {
                                var messages = messageResponse.Messages;
                                // Merges into the cache and returns the whole merged channel list,
                                // not only the newly fetched messages.
                                messages = AddMessagesForChannel<IPubSubMessage>(channelName, messages);

                                var unixNow = MmDateTime.Now.UnixTime;
                                if (_historyMap.ContainsKey(channelName))
                                {
                                    _historyMap[channelName] = unixNow;
                                }
                                else
                                {
                                    _historyMap.Add(channelName, unixNow);
                                }

                                callback(true, messages.Where((x) => (x.GetType() == typeof(T))).Cast<T>().ToList());
                            }
                            else
                            {
                                callback(false, new List<T>());
                            }
                            _requestInProgress = false;
                        },
                        (error) =>
                        {
                            Logger.Error("MMPubnubClient: error when retrieving messages for channel: {0}, error: {1}", channelName, error);
                            callback(false, new List<T>());
                            _requestInProgress = false;
                        });
                });
            }
            else
            {
                callback(true, _channelMessages[channelName].Where((x) => (x.GetType() == typeof(T))).Cast<T>().ToList());
            }
        }

        public void Publish<T>(string channelName, T message, Action<bool> callback) where T : IPubSubMessage
        {
            string jsonMessage = null;
            try
            {
                // Null-valued properties are left out of the JSON sent to the channel.
                jsonMessage = JsonConvert.SerializeObject(message, Formatting.None,
                    new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
            }
            catch(Exception e)
            {
                Logger.Error("MMPubnubClient: error when serializing publish message: {0}, exception: {1}", message, e);
                callback(false);
            }

            EnqueueRequest(() =>
            {
                _requestInProgress = true;
                _pubnub.Publish<string>(channelName, jsonMessage, true,
                    (publishReturnResponse) =>
                    {
                        MMPubnubReturnMessage returnMessage = MMPubnubReturnMessage.FromResponse(publishReturnResponse);
                        if (returnMessage != null)
                        {
                            // Only status 1 with the message "Sent" counts as delivered; any other
                            // status is logged and reported as failure.
                            if (returnMessage.StatusCode == 1 && returnMessage.StatusMessage == "Sent")
                            {
                                // The original message object is cached, so MessagesForChannel
                                // sees it while the channel's history is still fresh.
                                AddMessagesForChannel(channelName, new List<IPubSubMessage>() { message });

                                callback(true);
                            }
                            else
                            {
                                Logger.Error("MMPubnubClient: error with publish statusCode: {0}, statusMessage: {1}, channel: {2}, message: {3}",
                                    returnMessage.StatusCode, returnMessage.StatusMessage, channelName, message);

                                callback(false);
                            }
                        }
                        else
                        {
                            callback(false);
                        }
                        _requestInProgress = false;
                    },
                    (error) =>
                    {
                        Logger.Error("MMPubnubClient: error when publishing message for channel: {0}, message: {1}, error: {2}", channelName, message, error);
                        callback(false);
                        _requestInProgress = false;
                    });
            });
        }

        public void Subscribe<T>(List<string> channelNames, Action<bool> callback) where T : IPubSubMessage
        {
            // Counts reports from the per-channel calls; the callback runs when all have reported,
            // with true only if every one succeeded. An empty list never calls back, and a
            // duplicate name is counted each time it appears.
            int loaded = 0;
            int total = channelNames.Count;
            bool allSuccess = true;
            foreach (var channelName in channelNames)
            {
                Subscribe<T>(channelName, (success) =>
                {
                    loaded++;
                    allSuccess = allSuccess && success;

                    if (loaded == total)
                    {
                        if (callback != null)
                        {
                            callback(allSuccess);
                        }
                    }
                });
            }
        }

        public void Subscribe<T>(string channelName, Action<bool> callback) where T : IPubSubMessage
        {
            if (string.IsNullOrEmpty(channelName))
            {
                if (callback != null)
                {
                    callback(false);
                }
                return;
            }

            // Skips the request if this channel connected within the last 600 seconds. Example:
            // after connecting at 1000, a call at 1599 returns true at once (1600 > 1599), but a
            // call at 1600 subscribes again.
            if (_subscribeMap.ContainsKey(channelName) && (_subscribeMap[channelName] + SubscribeTimeoutSeconds > MmDateTime.Now.UnixTime))
            {
                if (callback != null)
                {
                    callback(true);
                }
                return;
            }

            Logger.Log("MMPubnubClient.Subscribe<{0}>(channelName: {1}) request started", typeof(T), channelName);

            EnqueueRequest(() =>
            {
                _requestInProgress = true;

                Logger.Log("MMPubnubClient.Subscribe<{0}>(channelName: {1}) requested, calling pubnub", typeof(T), channelName);

                _pubnub.Subscribe<string>(channelName,
                    (userCallbackResponse) =>
                    {
                        // Runs for each live message batch and never touches _requestInProgress;
                        // only the connect and error callbacks clear it.
                        var messageResponse = MMPubnubPresenceMessage.FromResponse(userCallbackResponse, _classMap);
                        if (messageResponse != null)
                        {
                            // Live messages enter the same cache as history before listeners are
                            // told.
                            AddMessagesForChannel(channelName, messageResponse.Messages);
                            if (MessageReceived != null)
                            {
                                MessageReceived(channelName, messageResponse.Messages);
                            }
                        }
                    },
                    (connectionCallbackReponse) =>
                    {
                        var returnMessage = MMPubnubReturnMessage.FromResponse(connectionCallbackReponse);
                        bool success = false;
                        if (returnMessage != null)
                        {
                            // Only status 1 with "Connected" records a subscribe time, which is
                            // what lets later Subscribe calls skip the request.
                            if (returnMessage.StatusCode == 1 && returnMessage.StatusMessage == "Connected")
                            {
                                var unixNow = MmDateTime.Now.UnixTime;
                                if (_subscribeMap.ContainsKey(channelName))
                                {
                                    _subscribeMap[channelName] = unixNow;
                                }
                                else
                                {
                                    _subscribeMap.Add(channelName, unixNow);
                                }
                                success = true;
                            }
                            else if (returnMessage.StatusCode == 112)
                            {
                                // Status 112 counts as success but records no time in
                                // _subscribeMap, so the next Subscribe sends a request again and
                                // UnsubscribeAll leaves this channel out.
                                Logger.Log("MMPubnubClient: already subscribed with statusCode: {0}, statusMessage: {1}, channel: {2}",
                                    returnMessage.StatusCode, returnMessage.StatusMessage, channelName);

                                success = true;
                            }
                            else
                            {
                                Logger.Error("MMPubnubClient: error with subscribe statusCode: {0}, statusMessage: {1}, channel: {2}",
                                    returnMessage.StatusCode, returnMessage.StatusMessage, channelName);
                            }
                        }

                        // A connect response that cannot be parsed leaves success false; the flag
                        // is cleared in every case.
                        _requestInProgress = false;

                        if (callback != null)
                        {
                            callback(success);
                        }
                    },
                    (error) =>
                    {
                        bool success = false;
                        // The error path treats status 112 the same way as the connect callback.
                        if (error.StatusCode == 112)
                        {
                            Logger.Log("MMPubnubClient: already subscribed with statusCode: {0}, statusMessage: {1}, channel: {2}",
                                error.StatusCode, error.Message, channelName);

                            success = true;
                        }
                        else
                        {
                            Logger.Error("MMPubnubClient: error when subscribing to channel: {0}, error: {1}", channelName, error);
                        }

                        _requestInProgress = false;

                        if (callback != null)
                        {
                            callback(success);
                        }
                    });
            });                
        }

        public void UnsubscribeAll()
        {
            // Copies the keys first because a successful unsubscribe removes its entry from
            // _subscribeMap; only channels that reached "Connected" are listed.
            var channelNames = new List<string>(_subscribeMap.Keys);
            foreach (var channelName in channelNames)
            {
                // Unsubscribe calls its callback without a null check, so an empty action is
                // passed.
                Unsubscribe(channelName, (success) => { });
            }
        }

        public void Unsubscribe(string channelName, Action<bool> callback)
        {
            Logger.Log("MMPubnubClient.Unsubscribe(channelName: {0}) request started", channelName);

            EnqueueRequest(() =>
            {
                _requestInProgress = true;

                Logger.Log("MMPubnubClient.Unsubscribe(channelName: {0}) requested, calling pubnub", channelName);
                // The user and connect callbacks only log; the outcome is decided in the
                // disconnect and error callbacks, which also clear _requestInProgress.
                _pubnub.Unsubscribe<string>(channelName,
                    (userCallbackResponse) =>
                    {
                        Logger.Log("MMPubnubClient: unsubscribe, userCallbackResponse: {0}", userCallbackResponse);
                    },
                    (connectCallbackResponse) =>
                    {
                        Logger.Log("MMPubnubClient: unsubscribe, connectCallbackResponse: {0}", connectCallbackResponse);
                    },
                    (disconnectCallbackResponse) =>
                    {
                        var returnMessage = MMPubnubReturnMessage.FromResponse(disconnectCallbackResponse);
                        if (returnMessage != null)
                        {
                            // Status 1 drops the channel's subscribe time, so a later Subscribe
                            // sends a new request instead of returning early.
                            if (returnMessage.StatusCode == 1)
                            {
                                if (_subscribeMap.ContainsKey(channelName))
                                {
                                    _subscribeMap.Remove(channelName);
                                }
                                callback(true);
                            }
                            else
                            {
                                Logger.Error("MMPubnubClient: unsubscribe error for channel: {0}, response: {1}, statusCode: {2}",
                                    channelName, disconnectCallbackResponse, returnMessage.StatusCode);
                                callback(false);
                            }
                        }
                        else
                        {
                            callback(false);
                        }

                        _requestInProgress = false;
                    },
                    (error) =>
                    {
                        Logger.Error("MMPubnubClient: error when unsubscribing to channel: {0}, error: {1}", channelName, error);
                        callback(false);

                        _requestInProgress = false;
                    });
            });
        }

        private void EnqueueRequest(Action action)
        {
            // Only appends; nothing runs until ProcessRequestQueue reaches this entry, so callers
            // never get a result synchronously here.
            _requestQueue.Add(action);
        }

        /// <summary>
        /// Runs one queued action per pass in FIFO order, then yields frames until that action's
        /// callbacks clear _requestInProgress, plus one more frame before the next pass. Each
        /// action must set the flag and one of its final callbacks must clear it; if those
        /// callbacks never arrive, the queue does not advance.
        /// </summary>
        private IEnumerator<YieldInstruction> ProcessRequestQueue()
        {
            while (true)
            {
                if (_requestQueue.Count > 0)
                {
                    var action = _requestQueue[0];
                    _requestQueue.RemoveAt(0);

                    action();
                }
                while (_requestInProgress)
                {
                    yield return null;
                }

                yield return null;
            }
        }

        private List<T> AddMessagesForChannel<T>(string channelName, List<T> messages) where T : IPubSubMessage
        {
            // A new list is used only for a channel with no cache; otherwise the cached list is
            // extended in place before being replaced.
            var channelMessages = new List<IPubSubMessage>();
            if (_channelMessages.ContainsKey(channelName))
            {
                channelMessages = _channelMessages[channelName];
            }

            channelMessages.AddRange(messages.Cast<IPubSubMessage>());
            // Keeps the first message per Id; cached messages come before the new ones, so for a
            // duplicate Id the already-cached copy wins.
            channelMessages = channelMessages.GroupBy((x) => x.Id).Select((x) => x.First()).ToList();
            channelMessages = channelMessages.OrderByDescending((x) => x.TimeCreated).ToList();
            // Example: 140 cached plus 20 new, 5 of them with repeated Ids, give 155 distinct
            // messages, and the 150 newest are kept.
            channelMessages = channelMessages.Take(HistoryMaxNumMessages).ToList();

            _channelMessages[channelName] = channelMessages;

            // Returns the whole trimmed channel cache, not only the added messages; Cast<T>
            // succeeds only if every cached message is a T, and the history and publish paths use
            // T = IPubSubMessage.
            return channelMessages.Cast<T>().ToList();
        }
    }
}
