/*
 * Describes one reward row: the dungeon and battle category it comes from, plus an optional battle
 * reward. Passing a battle reward is what makes the row claimable.
 */
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.raidboss;

namespace Assets.scripts.mastermind.hol.worldmap_raidboss.models
{
    public class RaidBossRewardDisplayModel : IHolModel, IRaidBossRewardDisplayModel
    {
        public RaidBossRewardDisplayModel(RaidBossDungeon dungeon, IStaticBattleCategory battleCategory, BattleReward battleReward = null)
        {
            Dungeon = dungeon;
            BattleCategory = battleCategory;
            BattleReward = battleReward;
            // With a reward whose MenuId is "r1" and a category whose MenuId is "c2", the id is
            // "r1_c2". Without a reward it is just "c2", so ids differ between claimable and
            // placeholder rows.
            MenuId = BattleReward != null ? BattleReward.MenuId + "_" + BattleCategory.MenuId : BattleCategory.MenuId;
        }

        public BattleReward BattleReward { get; private set; }

        public RaidBossDungeon Dungeon { get; private set; }

        public string MenuId { get; private set; }

        public IStaticBattleCategory BattleCategory { get; private set; }

        public bool IsClaimable { get { return BattleReward != null; } }
    }
}
