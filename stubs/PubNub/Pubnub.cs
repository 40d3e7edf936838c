// Stand-in for the PubNub Unity SDK (namespace PubNubMessaging.Core, 3.x calling style): in-process
// messaging. A publish reaches every subscriber of that channel in this process, history is the
// channel's messages kept in memory, and presence events ("join"/"leave" with the uuid and the
// occupancy) go to the subscribers of "<channel>-pnpres". Channels are scoped by subscribe key.
// Callbacks run at once, on the caller's thread, and get their answer as the SDK's JSON text:
//   publish     [1,"Sent","<timetoken>"]
//   subscribe   connect [1,"Connected","<channel>"], each message [<message>,"<timetoken>","<channel>"]
//   unsubscribe disconnect [1,"Unsubscribed from <channel>","<channel>"]
//   history     [[<message>, ...oldest first],<first timetoken>,<last timetoken>]
// A message is kept as the JSON of what was published (a string becomes a JSON string, as the SDK
// encodes it). The game asks with T = string, so answers are handed over as text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace PubNubMessaging.Core
{
	public class LoggingMethod
	{
		public enum Level
		{
			Off,
			Error
		}
	}

	/// <summary>Kind of a request; held by the project's CoroutineParams and CustomEventArgs.</summary>
	public enum CurrentRequestType
	{
		Subscribe,
		NonSubscribe
	}

	/// <summary>State of one request; held by the project's CoroutineParams and CustomEventArgs.</summary>
	public class RequestState<T>
	{
	}

	/// <summary>What an error callback gets.</summary>
	public class PubnubClientError
	{
		/// <summary>112: the channel is already subscribed by this client.</summary>
		public const int AlreadySubscribed = 112;
		/// <summary>This stand-in's code for unsubscribing a channel this client is not subscribed to.</summary>
		public const int NotSubscribed = 119;

		public int StatusCode { get; set; }
		public string Message { get; set; }
		public string Channel { get; set; }

		public override string ToString()
		{
			return string.Format("PubnubClientError {{ StatusCode: {0}, Message: {1}, Channel: {2} }}", StatusCode, Message, Channel);
		}
	}

	public class Pubnub
	{
		private const int MaxHistoryCount = 100;

		private class Subscription
		{
			public Pubnub Owner;
			public Action<string> Deliver;
		}

		private class Channel
		{
			public readonly List<KeyValuePair<long, string>> History = new List<KeyValuePair<long, string>>();
			public readonly List<Subscription> Subscribers = new List<Subscription>();
		}

		// The messaging state of this process, shared by every client.
		private static readonly object Gate = new object();
		private static readonly Dictionary<string, Channel> Channels = new Dictionary<string, Channel>();
		private static long _lastTimetoken;

		private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		// Publishing needs no signing here, so only the subscribe key (the keyset) is kept.
		private readonly string _subscribeKey;

		public LoggingMethod.Level PubnubLogLevel { get; set; }
		public string SessionUUID { get; set; }

		public Pubnub(string publishKey, string subscribeKey, string secretKey)
		{
			_subscribeKey = subscribeKey ?? "";
			SessionUUID = Guid.NewGuid().ToString();
		}

		public void Publish<T>(string channel, object message, bool storeInHistory, Action<T> userCallback, Action<PubnubClientError> errorCallback)
		{
			string json = JsonSerializer.Serialize(message, message == null ? typeof(object) : message.GetType(), JsonOptions);
			long timetoken;
			List<Subscription> subscribers;
			lock (Gate)
			{
				timetoken = NextTimetoken();
				Channel ch = GetChannel(channel);
				if (storeInHistory)
				{
					ch.History.Add(new KeyValuePair<long, string>(timetoken, json));
				}
				subscribers = ch.Subscribers.ToList();
			}

			Answer(userCallback, "[1," + Quote("Sent") + "," + Quote(timetoken.ToString()) + "]");

			string delivery = "[" + json + "," + Quote(timetoken.ToString()) + "," + Quote(channel) + "]";
			foreach (Subscription subscriber in subscribers)
			{
				subscriber.Deliver(delivery);
			}
		}

		public void Subscribe<T>(string channel, Action<T> userCallback, Action<T> connectCallback, Action<PubnubClientError> errorCallback)
		{
			bool added = false;
			lock (Gate)
			{
				Channel ch = GetChannel(channel);
				if (!ch.Subscribers.Any(s => s.Owner == this))
				{
					ch.Subscribers.Add(new Subscription { Owner = this, Deliver = text => Answer(userCallback, text) });
					added = true;
				}
			}
			if (!added)
			{
				if (errorCallback != null)
				{
					errorCallback(new PubnubClientError { StatusCode = PubnubClientError.AlreadySubscribed, Message = "Channel Already Subscribed. Duplicate channel subscription not allowed", Channel = channel });
				}
				return;
			}
			Answer(connectCallback, "[1," + Quote("Connected") + "," + Quote(channel) + "]");
			AnnouncePresence(channel, "join");
		}

		public void Unsubscribe<T>(string channel, Action<T> userCallback, Action<T> connectCallback, Action<T> disconnectCallback, Action<PubnubClientError> errorCallback)
		{
			int removed;
			lock (Gate)
			{
				removed = GetChannel(channel).Subscribers.RemoveAll(s => s.Owner == this);
			}
			if (removed == 0)
			{
				if (errorCallback != null)
				{
					errorCallback(new PubnubClientError { StatusCode = PubnubClientError.NotSubscribed, Message = "Channel Not Subscribed", Channel = channel });
				}
				return;
			}
			Answer(disconnectCallback, "[1," + Quote("Unsubscribed from " + channel) + "," + Quote(channel) + "]");
			AnnouncePresence(channel, "leave");
		}

		public void DetailedHistory<T>(string channel, int count, Action<T> userCallback, Action<PubnubClientError> errorCallback)
		{
			if (count <= 0 || count > MaxHistoryCount)
			{
				count = MaxHistoryCount;
			}
			List<KeyValuePair<long, string>> page;
			lock (Gate)
			{
				List<KeyValuePair<long, string>> history = GetChannel(channel).History;
				page = history.Skip(Math.Max(0, history.Count - count)).ToList();
			}
			long first = page.Count > 0 ? page[0].Key : 0;
			long last = page.Count > 0 ? page[page.Count - 1].Key : 0;
			Answer(userCallback, "[[" + string.Join(",", page.Select(m => m.Value)) + "]," + first + "," + last + "]");
		}

		/// <summary>Ends this client's subscriptions, as the SDK drops its open requests.</summary>
		public void EndPendingRequests()
		{
			List<string> left = new List<string>();
			lock (Gate)
			{
				foreach (KeyValuePair<string, Channel> entry in Channels)
				{
					if (entry.Value.Subscribers.RemoveAll(s => s.Owner == this) > 0)
					{
						left.Add(entry.Key.Substring(_subscribeKey.Length + 1));
					}
				}
			}
			foreach (string channel in left)
			{
				AnnouncePresence(channel, "leave");
			}
		}

		/// <summary>Tells the subscribers of "channel-pnpres" that this client joined or left.</summary>
		private void AnnouncePresence(string channel, string action)
		{
			if (channel.EndsWith("-pnpres", StringComparison.Ordinal))
			{
				return;
			}
			int occupancy;
			List<Subscription> watchers;
			long timetoken;
			lock (Gate)
			{
				occupancy = GetChannel(channel).Subscribers.Count;
				watchers = GetChannel(channel + "-pnpres").Subscribers.ToList();
				timetoken = NextTimetoken();
			}
			string evt = "{\"action\":" + Quote(action) + ",\"timestamp\":" + (timetoken / 10000000) + ",\"uuid\":" + Quote(SessionUUID) + ",\"occupancy\":" + occupancy + "}";
			string delivery = "[" + evt + "," + Quote(timetoken.ToString()) + "," + Quote(channel + "-pnpres") + "]";
			foreach (Subscription watcher in watchers)
			{
				watcher.Deliver(delivery);
			}
		}

		private Channel GetChannel(string channel)
		{
			string key = _subscribeKey + "\n" + channel;
			Channel ch;
			if (!Channels.TryGetValue(key, out ch))
			{
				ch = new Channel();
				Channels.Add(key, ch);
			}
			return ch;
		}

		/// <summary>Time in 100 ns units since 1970, made unique and increasing within the process.</summary>
		private static long NextTimetoken()
		{
			long now = (DateTime.UtcNow - DateTime.UnixEpoch).Ticks;
			_lastTimetoken = Math.Max(now, _lastTimetoken + 1);
			return _lastTimetoken;
		}

		private static string Quote(string text)
		{
			return JsonSerializer.Serialize(text, JsonOptions);
		}

		private static void Answer<T>(Action<T> callback, string json)
		{
			if (callback != null)
			{
				callback((T)(object)json);
			}
		}
	}
}
