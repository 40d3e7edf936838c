/*
 * One raid boss reward row: the battle category, its reward, the dungeon it belongs to and whether
 * it can be claimed.
 */
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.raidboss;

namespace Assets.scripts.mastermind.hol.worldmap_raidboss.models
{
    public interface IRaidBossRewardDisplayModel : IHolModel
    {
        IStaticBattleCategory BattleCategory { get; }
        BattleReward BattleReward { get; }
        RaidBossDungeon Dungeon { get; }
        bool IsClaimable { get; }
    }
}
