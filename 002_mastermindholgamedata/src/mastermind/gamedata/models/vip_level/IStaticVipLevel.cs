/*
 * Declares a VIP level row: its level number, icon, description and a list of hero affix groups.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.common;

namespace mastermind.gamedata.models.vip_level
{
    /// <summary>
    /// A row of the vip_level table.
    /// </summary>
    public interface IStaticVipLevel : IStaticModel
    {
        int Level { get; }
        string Icon { get; }
        string Description { get; }
        List<StaticAffixGroup> HeroAffixes { get; }
    }
}
