/*
 * JSON-serialized settings that count how many link prompts have been shown.
 */
using Newtonsoft.Json;

namespace Assets.scripts.mastermind.hol.gamecenter
{
	public class MMGameCenterSetting
	{
		[JsonProperty]
		public int NumGameCenterLinkPrompts { get; set; }
	}
}
