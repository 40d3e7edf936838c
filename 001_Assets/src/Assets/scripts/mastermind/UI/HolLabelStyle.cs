using mastermind.hol.gamedata.models.chat;

namespace Assets.scripts.mastermind.UI
{
	/// <summary>
	/// Picks label styles from game state: green where the player is strong enough or has the
	/// rank, red where not, and one style per chat channel.
	/// </summary>
	public static class HolLabelStyle
	{
		public static string DifficultyLabelStyle(double playerPower, double requiredPower)
		{
			return playerPower >= requiredPower ? "content_label_green" : "content_label_red";
		}

		public static string DifficultyHeaderLabelStyle(double playerPower, double requiredPower)
		{
			return playerPower >= requiredPower ? "content_header_label_green" : "content_header_label_red";
		}

		public static string EnchantRankLabelStyle(int rank, int playerRank)
		{
			return rank <= playerRank ? "content_label_green" : "affix_locked_label";
		}

		public static string StyleForChannelType(ChannelType channelType)
		{
			switch (channelType)
			{
				case ChannelType.Guild:
					return "content_header_label_blue";
				case ChannelType.Whisper:
					return "content_header_label_purple";
				default:
					return "content_header_label";
			}
		}
	}
}
