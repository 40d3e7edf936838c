using System.Linq;
using Assets.scripts.mastermind.hol.chat;
using Assets.scripts.mastermind.hol.chat.view;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.popups.playerinfo;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.chat;
using Newtonsoft.Json;
using PubNubMessaging.Core;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The chat jobs as the player runs them: the nav bar's chat preview and the chat popup over the
	/// in-process PubNub stand-in, where another player's messages come from another client (the
	/// test's own); sending, the rate limit and the length limit; whispers by name; blocking and
	/// unblocking; the "/light" command against the server stand-in.
	/// </summary>
	public class ChatJobTests : GameTestBase
	{
		private const string Preview = "MainContext/NavContext/NavBottomBarView/ChatPreview/";
		private const string Chat = Popups + "ChatPopupView_Container/ChatPopupView(Clone)/";

		private static void Other(string channel, string text, string recipientId = null, string recipientName = null)
		{
			var message = new ChatMessage(channel, "en", "p-2001", "Brenna", "WOLF", recipientId, recipientName, null, text);
			new Pubnub("local-pub", "local-sub", "local-secret").Publish<string>(channel, JsonConvert.SerializeObject(message), true, x => { }, x => { });
		}

		private static void Post(string window, string text)
		{
			GameObject.Find(Chat + window + "/ChatInput").GetComponent<UIInput>().value = text;
			Tap(Chat + window + "/PostButton");
		}

		[Fact]
		public void PreviewPopupSendAndLight()
		{
			StartToHome();
			Other("world", "Hail, Aldric");
			Engine.RunFor(1f);
			Assert.Contains(GameObject.Find(Preview + "Messages/ScrollView").GetComponentsInChildren<UILabel>(), x => x.text == "Hail, Aldric");

			Tap(Preview + "ChatButton");
			Post("WorldWindow", "Well met");
			Assert.Equal("", GameObject.Find(Chat + "WorldWindow/ChatInput").GetComponent<UIInput>().value);
			Assert.Contains(GameObject.Find(Chat + "WorldWindow").GetComponentsInChildren<UILabel>(), x => x.text == "Well met");
			Assert.Contains(GameObject.Find(Chat + "WorldWindow").GetComponentsInChildren<UILabel>(), x => x.text == "Hail, Aldric");

			// Too soon after the last message on the channel: refused, the text stays.
			Post("WorldWindow", "Again");
			Assert.Equal("Again", GameObject.Find(Chat + "WorldWindow/ChatInput").GetComponent<UIInput>().value);
			bool? sent = null;
			ChatManager.Instance.Publish("world_long", new ChatMessage("world_long", "en", "p-1001", "Aldric", null, new string('a', 141)), x => sent = x);
			Assert.False(sent);

			// The rate limit is the channel's own: the whisper channel takes the command at once.
			AppSettings.Instance.Settings.LightUrl = _server.Url;
			Tap(Chat + "WhisperTab");
			Post("WhisperWindow", "/light ff8800");
			Assert.True(RunUntil(() => (string)_server.State.Server["light_color"] == "ff8800", 10f));
			Tap(Chat + "WorldTab");

			// A message cell opens its sender's player info.
			UICamera.SimulateTap(GameObject.Find(Chat + "WorldWindow").GetComponentsInChildren<ChatMessageCellView>().Single(x => x.MessageLabel.text == "Hail, Aldric").CellButton.gameObject);
			Assert.True(RunUntil(() => GameObject.Find(Popups + "PlayerInfo_Container/PlayerInfoView(Clone)/ContentTable/Name") != null, 10f));
			Assert.Contains("Brenna", Label(Popups + "PlayerInfo_Container/PlayerInfoView(Clone)/ContentTable/Name"));
		}

		[Fact]
		public void WhisperByNameAndBlock()
		{
			const string Info = Popups + "PlayerInfo_Container/PlayerInfoView(Clone)/ContentTable/";
			StartToHome();
			Other("world", "Buy gold here");

			// Her player info → Chat: the chat popup's whisper tab, addressed to her.
			PopupManager.Instance.LoadPopup<PlayerInfoPopupView>(Assets.scripts.mastermind.hol.common.Popups.PlayerInfo).Populate("Brenna", "p-2001", PlayerInfoPopupView.ViewState.Items);
			Engine.RunFor(2f);
			Tap(Info + "ChatButton");
			Assert.Equal("/w Brenna ", GameObject.Find(Chat + "WhisperWindow/ChatInput").GetComponent<UIInput>().value);
			Post("WhisperWindow", "/w Nobody hi");
			Assert.Equal("No player goes by that name.", Label(Popups + "Error_Container/ErrorPopup(Clone)/BodyLabel"));
			Tap(Popups + "Error_Container/ErrorPopup(Clone)/CloseButton");
			// By name alone (he has written nothing): the server gives his id and his guild's tag.
			Post("WhisperWindow", "/w Corvin psst");
			string history = null;
			new Pubnub("local-pub", "local-sub", "local-secret").DetailedHistory<string>("whisper_p-2002", 10, x => history = x, x => { });
			Assert.Contains("psst", history);
			Assert.Contains("WOLF", history);
			Assert.Contains(GameObject.Find(Chat + "WhisperWindow").GetComponentsInChildren<UILabel>(), x => x.text == "psst");

			// Player info's Block: confirmed, the server keeps the block and her lines go.
			PopupManager.Instance.LoadPopup<PlayerInfoPopupView>(Assets.scripts.mastermind.hol.common.Popups.PlayerInfo).Populate("Brenna", "p-2001", PlayerInfoPopupView.ViewState.Items);
			Engine.RunFor(2f);
			Tap(Info + "BlockButton");
			Tap(Popups + "BlockPlayer_Container/BlockPlayerConfirmationPopupView(Clone)/OkButton");
			Assert.Equal("p-2001", (string)_server.State.List("player_chat_block_list", "blocked_players").Single()["blocked_player_id"]);
			Tap(Chat + "WorldTab");
			Assert.DoesNotContain(GameObject.Find(Chat + "WorldWindow").GetComponentsInChildren<UILabel>(), x => x.text == "Buy gold here");

			// Unblocked from the blocked list.
			Tap(Chat + "BlockedTab");
			Tap(Chat + "BlockedList/ScrollView/BlockedTable/BlockedPlayerCellView(Clone)/UnblockButton");
			Assert.Empty(_server.State.List("player_chat_block_list", "blocked_players"));
			Assert.Empty(RemoteDataModel.Instance.PlayerChatBlockList.BlockedPlayers);
		}
	}
}
