using System.Collections.Generic;
using Assets.Plugins.mastermind.gamedata.models.guild;
using mastermind.hol.gamedata.models.battle;

namespace mastermind.hol.battlesim.model
{
	/// <summary>
	/// Something that grants affixes to a hero in battle (equipment, enchants); guild item ranks
	/// raise the level of ranked items' affixes.
	/// </summary>
	public interface IAffixProvider
	{
		List<LeveledAffix> GetAffixes(List<GuildItemRank> itemRanks);
	}
}
