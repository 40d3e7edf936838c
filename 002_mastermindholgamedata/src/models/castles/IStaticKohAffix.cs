/*
 * Read-only view of a koh_affix row: a MinNumOwnedCastles count, a defender power scalar, and the
 * affix groups given to defenders.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.castles
{
    /// <summary>
    /// A row of the koh_affix table.
    /// </summary>
    public interface IStaticKohAffix : IStaticModel
    {
        int MinNumOwnedCastles { get; }
        float DefenderPowerScalar { get; }
        List<StaticAffixGroup> DefenderAffixes { get; }
    }
}
