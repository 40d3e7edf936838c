using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.hero
{
	/// <summary>
	/// All of the player's heroes, as one server result object.
	/// </summary>
	public class PlayerHeroList : RemoteModel
	{
		public List<PlayerHero> Heroes { get; set; }
	}
}
