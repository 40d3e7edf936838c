using mastermind.hol.gamedata.models.common;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.models.raidboss
{
	/// <summary>
	/// The damage one guild member dealt in the guild's raid.
	/// </summary>
	public class DamageContribution : RemoteModel
	{
		public string PlayerId { get; set; }

		public long Damage { get; set; }

		[JsonIgnore]
		public override string MenuId
		{
			get { return PlayerId; }
		}
	}
}
