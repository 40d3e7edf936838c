/*
 * Turns raw PubNub response strings into typed chat messages. ValidateMessage parses the response
 * as a JSON array and rejects empty, unparsable or too-short input. FromResponse reads the first
 * element as one JSON object or as an array of objects. It then picks each object's concrete type
 * through the client type mapping and deserializes it, with or without the custom contract
 * resolver.
 */
using mastermind.core.util;
using mastermind.hol.gamedata.models.chat;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;

namespace Assets.scripts.mastermind.hol.chat
{
    public class MMPubnubStatus
    {
        public const string Connected = "Connected";
        public const string Sent = "Sent";
    }

    public static class MMPubnubResponseHelper
    {
        public static object[] ValidateMessage(string response)
        {
            // The Trim check treats a whitespace-only response as empty too.
            if (string.IsNullOrEmpty(response) || string.IsNullOrEmpty(response.Trim()))
            {
                Logger.Error("MMPubnubResponseHelper: error when parsing pubnub sent message, response was empty");
                return null;
            }

            object[] responseObjects;
            try
            {
                responseObjects = JsonConvert.DeserializeObject<object[]>(response);
            }
            catch (Exception e)
            {
                Logger.Error("MMPubnubResponseHelper: error when parsing pubnub sent message response: {0}, exception: {1}", response, e);
                return null; //ignore message
            }


            // At least two elements are required, and element 0 holds the payload that
            // FromResponse reads.
            if (null == responseObjects || responseObjects.Length < 2)
            {
                Logger.Error("MMPubnubResponseHelper: error when parsing sent message response: {0}, message: {1}", response, responseObjects);
                return null;
            }

            return responseObjects;
        }
    }

    public class MMPubnubPresenceMessage
    {
        public List<IPubSubMessage> Messages { get; set; }

        public string ChannelName { get; set; }

        public static MMPubnubPresenceMessage FromResponse(string response, IPubsubMessageMapping classMap)
        {
            var responseObjects = MMPubnubResponseHelper.ValidateMessage(response);
            if (null == responseObjects)
            {
                return null;
            }

            // Reads responseObjects[2] only when present, since ValidateMessage only guarantees
            // two elements.
            var message = new MMPubnubPresenceMessage
            {
                Messages = new List<IPubSubMessage>(),
                ChannelName = responseObjects.Length > 2 ? (string) responseObjects[2] : null
            };

            // Element 0 comes back from Json.NET as a token, not text. Convert.ToString turns it
            // into a string so it can be parsed again as either a JObject or a JArray.
            string messageContent = Convert.ToString(responseObjects[0]);
            try
            {
                // JObject.Parse throws when the payload is an array, which sends control to the
                // catch branch that treats it as a list of messages.
                var obj = JObject.Parse(messageContent);

                var msg = ParseJObject(response, classMap, obj, responseObjects);
                if (msg != null)
                {
                    message.Messages.Add(msg);
                }
            }
            catch (Exception)
            {
                // A payload that is neither an object nor an array throws here, and that exception
                // reaches the caller of FromResponse.
                var objects = JArray.Parse(messageContent);

                // Children<JObject>() yields only object elements, so strings or numbers inside
                // the array are skipped.
                foreach (var obj in objects.Children<JObject>())
                {
                    var msg = ParseJObject(response, classMap, obj, responseObjects);
                    if (msg != null)
                    {
                        message.Messages.Add(msg);
                    }
                }
            }

            return message;
        }

        /// <summary>
        /// Returns null when the object has neither client_type nor ClientType, or when the mapping
        /// has no entry for that type. Only the unknown-type case logs a warning.
        /// </summary>
        private static IPubSubMessage ParseJObject(string response, IPubsubMessageMapping classMap, JObject jObject, object[] responseObjects)
        {
            // The snake_case key is tried first, with the PascalCase key as the fallback.
            var type = jObject.Value<string>("client_type") ?? jObject.Value<string>("ClientType");
            IPubSubMessage msg = null;

            if (type != null)
            {
                var mapping = classMap.GetMapping(type);
                if (null != mapping)
                {
                    msg = DeserializeJObject(jObject, mapping);
                }
                else
                {
                    Logger.Warn("MMPubnubHistoryResponse: error when parsing message history with unknown client type: {0}, with response: {1}, client_type: {2}", responseObjects[0], response, type);
                }
            }
            return msg;
        }

        /// <summary>
        /// Deserializes the object's JSON text into the mapped type. The result is null if that
        /// type does not implement IPubSubMessage, because the as cast yields null.
        /// </summary>
        public static IPubSubMessage DeserializeJObject(JObject jObject, IPubsubMessageMap mapping)
        {
            IPubSubMessage msg = null;

            if (mapping.UseContractResolver)
            {
                msg = JsonConvert.DeserializeObject(jObject.ToString(), mapping.Type, new JsonSerializerSettings() { NullValueHandling = NullValueHandling.Ignore, ContractResolver = new HolContractResolver() }) as IPubSubMessage;
            }
            else
            {
                msg = JsonConvert.DeserializeObject(jObject.ToString(), mapping.Type) as IPubSubMessage;
            }
            
            return msg;
        }
    }
}
