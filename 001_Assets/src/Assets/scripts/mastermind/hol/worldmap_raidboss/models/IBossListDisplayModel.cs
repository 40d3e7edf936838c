/*
 * Shared boss list display data: the active battle, its dungeon, a limited-time text and a
 * settable cooldown.
 */
using mastermind.hol.gamedata.models.dungeon;

namespace Assets.scripts.mastermind.hol.worldmap_raidboss.models
{
    public interface IBossListDisplayModel
    {
        IBossBattleDisplayModel ActiveBattle { get; }
        DungeonCooldownInfo CooldownInfo { get; set; }
        string DisplayLimitedTimeText { get; }
        IStaticDungeon StaticDungeon { get; }
    }
}
