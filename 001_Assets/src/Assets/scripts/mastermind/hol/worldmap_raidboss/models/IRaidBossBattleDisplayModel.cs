/*
 * A raid boss battle's display data, refreshed from a BossBattleBase through Update.
 */
using mastermind.hol.gamedata.models.raidboss;

namespace Assets.scripts.mastermind.hol.worldmap_raidboss.models
{
    public interface IRaidBossBattleDisplayModel : IBossBattleDisplayModel
    {
        void Update(BossBattleBase remoteBattle);
    }
}
