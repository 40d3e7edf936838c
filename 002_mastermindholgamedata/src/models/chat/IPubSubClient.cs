/*
 * Results come through callbacks rather than return values. History requests hand back message
 * lists, with MessagesForChannel also giving a bool. Publish, Subscribe and Unsubscribe report
 * only a bool, and subscribed messages arrive through the MessageReceived event. Initialize takes
 * the keys and the IPubsubMessageMapping, and the generic T on each call names the message type
 * the caller expects.
 */
using System;
using System.Collections.Generic;

namespace mastermind.hol.gamedata.models.chat
{
	/// <summary>
	/// A publish/subscribe messaging client: channel history, publishing and live delivery.
	/// </summary>
	public interface IPubSubClient
	{
		event MessageReceivedHandler<IPubSubMessage> MessageReceived;

		void Initialize(string pubKey, string subKey, string secretKey, IPubsubMessageMapping classMap);

		void Close();

		void MessagesForChannels<T>(List<string> channelNames, int countPerChannel, Action<List<T>> callback) where T : IPubSubMessage;

		void MessagesForChannel<T>(string channelName, int count, Action<bool, List<T>> callback) where T : IPubSubMessage;

		void Publish<T>(string channelName, T message, Action<bool> callback) where T : IPubSubMessage;

		void Subscribe<T>(List<string> channelNames, Action<bool> callback) where T : IPubSubMessage;

		void Subscribe<T>(string channelName, Action<bool> callback) where T : IPubSubMessage;

		void UnsubscribeAll();

		void Unsubscribe(string channelName, Action<bool> callback);
	}
}
