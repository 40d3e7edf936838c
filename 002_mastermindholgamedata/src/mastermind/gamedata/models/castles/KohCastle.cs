using System;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.chat;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.player;
using Newtonsoft.Json;

namespace mastermind.gamedata.models.castles
{
	/// <summary>
	/// The live state of one castle of the running king-of-the-hill event: who holds it, its
	/// defence power and health, and whether it is being attacked. It comes both in server
	/// responses and as a pubsub message on the event's channel; Version orders the copies.
	/// </summary>
	public class KohCastle : RemoteModel, IPubSubMessage
	{
		public const string CLIENT_TYPE = "koh_castle";

		/// <summary>
		/// Unique id of this castle within the event.
		/// </summary>
		public string Id { get; set; }

		/// <summary>
		/// The name (id) of the king-of-the-hill event the castle belongs to.
		/// </summary>
		public string Name { get; set; }

		public int Version { get; set; }

		public int StaticId { get; set; }

		/// <summary>
		/// The holder's player id; empty while the castle is held by a computer defender.
		/// </summary>
		public string PlayerId { get; set; }

		public string PlayerName { get; set; }

		public string GuildId { get; set; }

		public string GuildTag { get; set; }

		public int TeamPower { get; set; }

		public long Health { get; set; }

		public long MaxHealth { get; set; }

		/// <summary>
		/// Unix seconds until which an attack on the castle is running.
		/// </summary>
		public int AttackEndTime { get; set; }

		public int TimeCreated { get; set; }

		[JsonIgnore]
		public IStaticKohCastle StaticKohCastle
		{
			get { return StaticDataModel.Instance.Get<IStaticKohCastle>(StaticId); }
		}

		[JsonIgnore]
		public string DisplayPlayerName
		{
			get { return PlayerInfo.GetDisplayPlayerName(GuildTag, PlayerName); }
		}

		public bool IsNpc()
		{
			return string.IsNullOrEmpty(PlayerId);
		}

		public bool IsUnderAttack()
		{
			return AttackEndTime > MmDateTime.Now.UnixTime;
		}

		/// <summary>
		/// Remaining health as a fraction, 0 to 1; a castle without a health pool counts as
		/// full.
		/// </summary>
		public float GetHealthPercent()
		{
			if (MaxHealth <= 0)
			{
				return 1f;
			}
			return Math.Max(0f, Math.Min(1f, Health / (float)MaxHealth));
		}
	}
}
