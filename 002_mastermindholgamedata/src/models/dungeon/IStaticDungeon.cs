/*
 * Read-only contract for a dungeon row that also inherits the event-timing methods of
 * IStaticLimitedModel. Many costs and display amounts are StaticEventField values rather than
 * plain numbers, and rewards and costs come as StaticCurrencyRewardsRef entries. Related rows such
 * as the act, heroes and loading tips come back already resolved. Unlocking, completion, possible
 * loot and the reset limit are methods, and the reset limit depends on a Player.
 */
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.dungeon_tips;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.gamedata.models.loot;
using mastermind.hol.gamedata.models.player;

namespace mastermind.hol.gamedata.models.dungeon
{
    /// <summary>
    /// A row of the dungeon table.
    /// </summary>
    public interface IStaticDungeon : IStaticLimitedModel
    {
        DungeonType Type { get; }
        int GroupId { get; }
        int ActId { get; }
        IStaticAct Act { get; }
        /// <summary>
        /// This tag is separate from the inherited LimitedTag, and the interface does not tie the
        /// two together.
        /// </summary>
        string ActiveLimitedTag { get; }
        bool AlwaysShowAutoBattle { get; }
        int ArenaHeight { get; }
        int ArenaWidth { get; }
        int AutoCompleteMinVipLevel { get; }
        int CooldownMinutes { get; }
        List<StaticCurrencyRewardsRef> CurrencyRewards { get; }
        string DifficultyDisplayName { get; }
        int DifficultyPower { get; }
        /// <summary>
        /// These return StaticEventField wrappers, so callers read the value through that type
        /// rather than getting a float directly.
        /// </summary>
        StaticEventField<float> DisplayCurrencyRewardAmount { get; }
        StaticEventField<float> DisplayLootRewardAmount { get; }
        StaticEventField<float> DisplayXpRewardAmount { get; }
        int DisplayOrder { get; }
        List<HeroStartingPosition> EnemyHeroStartingPositions { get; }
        List<HeroStartingPosition> HeroStartingPositions { get; }
        List<IStaticHero> Heroes { get; }
        StaticEventField<float> EnergyCost { get; }
        StaticEventField<float> SpiritCost { get; }
        StaticEventField<float> StaminaCost { get; }
        StaticEventField<float> RaidBossEnergyCostAmount { get; }
        StaticEventField<float> KohEnergyCost { get; }
        int EnterMinVipLevel { get; }
        StaticEventField<string> EventText { get; }
        StaticEventField<string> MapEventText { get; }
        StaticCurrencyRewardsRef FinishCooldownCost { get; }
        StaticCurrencyRewardsRef ResetAttemptsCost { get; }
        StaticCurrencyRewardsRef PurchaseCost { get; }
        bool IsGuildPurchaseDungeon { get; }
        bool IsPlayerPurchaseDungeon { get; }
        MMColor LevelAmbientColor { get; }
        string LevelLightmapName { get; }
        string LevelPrefabName { get; }
        List<IStaticDungeonTip> LoadingTips { get; }
        int LootCategoryGroupId { get; }
        List<StaticLootMultiplierCostRef> LootMultiplierCost { get; }
        string MapDisplayName { get; }
        int MaxNumAttemptsPerRecurrence { get; }
        int NumBattles { get; }
        string WorldIcon { get; }
        List<StaticAffixGroup> HeroAffixes { get; }
        /// <summary>
        /// This is the only member with a setter, so the world locations can be replaced after the
        /// row is loaded while everything else stays read-only through this interface.
        /// </summary>
        List<IStaticWorldLocation> WorldLocations { get; set; }
        bool IsUnlocked();
        bool IsCompleted();
        List<IStaticLoot> PossibleLoot();
        string DungeonKey();
        float GetMaxNumResetsPerRecurrence(Player player);
    }
}
