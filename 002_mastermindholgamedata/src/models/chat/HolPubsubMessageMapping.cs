using System;
using System.Collections.Generic;
using mastermind.gamedata.models.castles;

namespace mastermind.hol.gamedata.models.chat
{
	/// <summary>
	/// The game's pubsub message kinds: chat messages, which clients publish with their own
	/// property names, and castle updates, which the server publishes in snake_case.
	/// </summary>
	public class HolPubsubMessageMapping : IPubsubMessageMapping
	{
		private class Map : IPubsubMessageMap
		{
			public Type Type { get; set; }
			public bool UseContractResolver { get; set; }
		}

		private static readonly Dictionary<string, IPubsubMessageMap> Maps = new Dictionary<string, IPubsubMessageMap>
		{
			{ ChatMessage.CLIENT_TYPE, new Map { Type = typeof(ChatMessage), UseContractResolver = false } },
			{ KohCastle.CLIENT_TYPE, new Map { Type = typeof(KohCastle), UseContractResolver = true } },
		};

		public IPubsubMessageMap GetMapping(string clientType)
		{
			IPubsubMessageMap map;
			return clientType != null && Maps.TryGetValue(clientType, out map) ? map : null;
		}
	}
}
