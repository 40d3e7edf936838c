/*
 * Turns a PubNub history response string into a list of typed chat messages. The string is checked
 * by MMPubnubResponseHelper.ValidateMessage, and its first element is read as a JSON array. For
 * each entry, the client type selects a mapping from the supplied IPubsubMessageMapping, and
 * MMPubnubPresenceMessage.DeserializeJObject builds the message from it. Entries with an unmapped
 * client type are logged and skipped. Any exception makes the whole call return null rather than a
 * partial list.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using Assets.scripts.mastermind.hol.chat;
using mastermind.core.util;
using mastermind.hol.gamedata.models.chat;
using mastermind.hol.gamedata.models;

namespace Assets.scripts.mastermind.hol.chat
{
	public class MMPubnubHistoryResponse
	{
		public List<IPubSubMessage> Messages { get; set; }
		
		public MMPubnubHistoryResponse () { }
		/// <summary>
		/// Returns null when validation fails or parsing throws; otherwise Messages may still be
		/// empty, for example when every entry had an unknown client type.
		/// </summary>
		public static MMPubnubHistoryResponse FromResponse(string response, IPubsubMessageMapping classMap)
		{
			object[] messages = MMPubnubResponseHelper.ValidateMessage (response);
			if (messages == null)
				return null;
			
			List<IPubSubMessage> rawMessages = new List<IPubSubMessage>();

			try 
			{
				JArray messageHistoryArray = (JArray)messages[0];
				foreach (JToken token in messageHistoryArray) 
				{
					string clientType = null;
					JObject obj = JObject.Parse(token.ToString());
					try 
					{
						// The PascalCase key is tried first, so an entry carrying both keys uses
						// ClientType.
						clientType = obj.Value<string>("ClientType");
					} 
					catch(Exception) { }

					if (clientType == null)
					{
						try {
							clientType = obj.Value<string>("client_type");
						} catch(Exception ex) {
							throw ex;
						}
					}

					IPubsubMessageMap mapping = classMap.GetMapping(clientType);
					if (mapping != null)
					{
						IPubSubMessage message = MMPubnubPresenceMessage.DeserializeJObject (obj, mapping);
						
						// Entries that deserialize to null are dropped silently.
						if (message != null)
							rawMessages.Add ( message );

					}
					else
					{
						Logger.Warn ("MMPubnubHistoryResponse: error when parsing message history with unknown client type: {0}, with response: {1}, client_type: {2}", messages[0], response, clientType);
					}
				}
			} 
			catch(Exception e) 
			{
				Logger.Error ("MMPubnubHistoryResponse: error when parsing message history: {0}, with response: {1}, exception: {2}", messages[0], response, e);
				return null;
			}

			
					
			MMPubnubHistoryResponse historyResponse = new MMPubnubHistoryResponse 
			{ 
				Messages = rawMessages
			};
					
			return historyResponse;
			
		}
	}
}
