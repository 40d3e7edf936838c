using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Prime31;
using PubNubMessaging.Core;
using Xunit;

namespace Game.Tests
{
	public class PluginStandInTests
	{
		/// <summary>
		/// A publish reaches the subscribers of its channel only, and the subscribe, publish and
		/// history answers parse the way MMPubnubResponseHelper, MMPubnubPresenceMessage and
		/// MMPubnubHistoryResponse read them.
		/// </summary>
		[Fact]
		public void PubnubPublishReachesSubscribersOfThatChannelAndHistory()
		{
			string channel = "world_" + Guid.NewGuid().ToString("N");
			var sender = new Pubnub("pub", "sub", "secret");
			var reader = new Pubnub("pub", "sub", "secret");
			var other = new Pubnub("pub", "sub", "secret");
			var received = new List<string>();
			var elsewhere = new List<string>();
			string connected = null;
			string sent = null;
			string history = null;

			reader.Subscribe<string>(channel, received.Add, x => connected = x, e => Assert.Fail(e.ToString()));
			other.Subscribe<string>(channel + "_guild", elsewhere.Add, x => { }, e => Assert.Fail(e.ToString()));
			string published = JsonConvert.SerializeObject(new { client_type = "chat", Id = "m1", Text = "hello \"all\"" });
			sender.Publish<string>(channel, published, true, x => sent = x, e => Assert.Fail(e.ToString()));
			sender.DetailedHistory<string>(channel, 10, x => history = x, e => Assert.Fail(e.ToString()));

			object[] connect = JsonConvert.DeserializeObject<object[]>(connected);
			Assert.Equal(1, int.Parse(connect[0].ToString()));
			Assert.Equal("Connected", (string)connect[1]);
			object[] publish = JsonConvert.DeserializeObject<object[]>(sent);
			Assert.Equal(1, int.Parse(publish[0].ToString()));
			Assert.Equal("Sent", (string)publish[1]);

			Assert.Empty(elsewhere);
			object[] message = JsonConvert.DeserializeObject<object[]>(Assert.Single(received));
			Assert.Equal(channel, (string)message[2]);
			JObject body = JObject.Parse(Convert.ToString(message[0]));
			Assert.Equal("chat", body.Value<string>("client_type"));
			Assert.Equal("hello \"all\"", body.Value<string>("Text"));

			object[] page = JsonConvert.DeserializeObject<object[]>(history);
			JToken entry = Assert.Single((JArray)page[0]);
			Assert.Equal("m1", JObject.Parse(entry.ToString()).Value<string>("Id"));

			// A second subscribe of the same client is refused with 112 (handled as "already subscribed").
			int code = 0;
			reader.Subscribe<string>(channel, x => { }, x => { }, e => code = e.StatusCode);
			Assert.Equal(112, code);
		}

		/// <summary>Billing answers unpaid: the products asked about are listed, a purchase fails.</summary>
		[Fact]
		public void GoogleBillingListsProductsAndEveryPurchaseFails()
		{
			List<GoogleSkuInfo> listed = null;
			string failure = null;
			bool paid = false;
			Action<List<GooglePurchase>, List<GoogleSkuInfo>> onList = (purchases, skus) => listed = skus;
			Action<string, int> onFailed = (error, response) => failure = error;
			Action<string, string> onAwaiting = (data, signature) => paid = true;
			Action<GooglePurchase> onSucceeded = purchase => paid = true;
			GoogleIABManager.queryInventorySucceededEvent += onList;
			GoogleIABManager.purchaseFailedEvent += onFailed;
			GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += onAwaiting;
			GoogleIABManager.purchaseSucceededEvent += onSucceeded;
			try
			{
				GoogleIAB.init("key");
				GoogleIAB.queryInventory(new[] { "gems_small", "gems_large" });
				GoogleIAB.purchaseProduct("gems_small", "{\"staticId\":1}");
			}
			finally
			{
				GoogleIABManager.queryInventorySucceededEvent -= onList;
				GoogleIABManager.purchaseFailedEvent -= onFailed;
				GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= onAwaiting;
				GoogleIABManager.purchaseSucceededEvent -= onSucceeded;
			}

			Assert.Equal(new[] { "gems_small", "gems_large" }, listed.ConvertAll(s => s.productId));
			Assert.NotNull(failure);
			Assert.False(paid);
		}
	}
}
