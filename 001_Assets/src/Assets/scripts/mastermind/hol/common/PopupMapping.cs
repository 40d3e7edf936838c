/*
 * Maps each Popups value to the Resources path of the prefab that PopupManager.LoadPopup
 * instantiates as child 1 of a new container panel. The paths are relative to a Resources folder
 * and carry no file extension, as Resources.Load expects. Most sit under scenes/popups, while
 * others live beside the scene folder they belong to, such as guild, store or worldmap_castle. A
 * Popups value missing here makes LoadPopup throw on lookup, so a new Popups member needs a
 * matching entry. The enum name, not the path, forms the container name used for reuse and
 * dismissal.
 */
using System.Collections.Generic;

namespace Assets.scripts.mastermind.hol.common
{
    /// <summary>
    /// Having no access modifier makes the class internal, so only this assembly reads the table.
    /// </summary>
    class PopupMapping
    {
        /// <summary>
        /// Static readonly fixes only the reference; the dictionary itself can still be changed at
        /// runtime. The initializer calls Add, so a repeated key would throw while the type
        /// initializes; each Popups value may appear only once.
        /// </summary>
        public static readonly Dictionary<Popups, string> Lookup = new Dictionary<Popups, string>
        {
            {Popups.ResumeDungeon, "scenes/popups/ResumeDungeonPopupView"},
            {Popups.PauseDungeon, "scenes/popups/PauseDungeonPopupView"},
            {Popups.ContinueDungeon, "scenes/popups/ContinueDungeonPopup"},
            {Popups.UpgradeInterstitial, "scenes/upgrade/Interstitial"},
            {Popups.GuildCreate, "scenes/guild/CreateGuildPopup"},
            {Popups.GuildChangeRank, "scenes/guild/ChangeRank"},
            {Popups.GuildChangeLeader, "scenes/guild/ChangeLeader"},
            {Popups.Error, "scenes/popups/ErrorPopup"},
            {Popups.ServerPicker, "scenes/popups/ServerPickerPopupView"},
            {Popups.LootView, "scenes/store/LootView"},
            {Popups.Reward, "scenes/popups/RewardPopupView"},
            {Popups.StoreAmountSelector, "scenes/store/PurchaseAmountSelector"},
            {Popups.Equipment, "scenes/popups/EquipmentPopupView"},
            {Popups.InventorySortView, "scenes/popups/InventorySortView"},
            { Popups.GameUpdatedPopupView, "scenes/popups/GameUpdatedPopupView"},
            { Popups.ClientUpdatedPopupView, "scenes/popups/ClientUpdatedPopupView"},
            {Popups.Iap, "scenes/iap/IapPopup"},
            {Popups.Confirmation, "scenes/popups/ConfirmationPopupView"},
            {Popups.EnterNamePopupView, "scenes/popups/EnterNamePopupView"},
            {Popups.PvpLeaguePromotionView, "scenes/popups/PvpLeaguePromotion"},
            {Popups.LevelUpView, "scenes/popups/LevelUpView"},
            {Popups.RefillEnergy, "scenes/popups/RefillEnergyPopupView"},
            {Popups.SettingsPopupView, "scenes/popups/SettingsPopupView"},
            {Popups.Material, "scenes/popups/MaterialPopupView"},
            {Popups.HowToGet, "scenes/popups/HowToGetView"},
            {Popups.PlayerInfo, "scenes/popups/PlayerInfoView"},
            {Popups.EquipNewLoot, "scenes/popups/EquipNewLootPopupView"},
            {Popups.LinkGameCenter, "scenes/popups/LinkGameCenterPopupView"},
            {Popups.AddDungeonAttempts, "scenes/popups/AddDungeonAttemptsPopupView"},
            {Popups.BlockPlayer, "scenes/popups/BlockPlayerConfirmationPopupView"},
            {Popups.UpcomingLimitedDungeons, "scenes/worldmap/UpcomingLimitedPopup"},
            {Popups.HarvesterRefreshView, "scenes/worldmap_harvester/HarvesterRefreshView"},
            {Popups.HarvesterReportsView, "scenes/worldmap_harvester/HarvesterReportsView"},
            {Popups.HarvesterRevengeView, "scenes/worldmap_harvester/HarvesterRevengeView"},
            {Popups.RaidbossRankings, "scenes/worldmap/RaidbossRankingsPopupView"},
            {Popups.RaidbossRewards, "scenes/worldmap/RaidbossRewardsPopupView"},
            {Popups.DailyQuests, "scenes/popups/DailyQuestsPopupView"},
            {Popups.SettingsLocalePopupView, "scenes/popups/SettingsLocalePopupView"},
            {Popups.GuildUpgradeItemRank, "scenes/popups/GuildUpgradeItemView"},
            {Popups.ItemEnchantDetailsView , "scenes/popups/ItemEnchantDetailsView" },
            {Popups.PurchaseDungeonPopupView, "scenes/popups/PurchaseDungeonPopupView" },
            {Popups.SalvageConfirm, "scenes/popups/SalvageConfirmPopupView" },
            {Popups.ChatPopupView, "scenes/chat/ChatPopupView" },
            {Popups.HomeNewsPopupView, "scenes/popups/HomeNewsPopupView" },
            {Popups.VipPopup, "scenes/popups/VipPopup"},
            { Popups.VipLevelUpView, "scenes/popups/VipLevelUpView"},
            { Popups.GuildInfoPopupView, "scenes/popups/GuildInfoPopupView"},
            {Popups.EditGuildTagPopupView, "scenes/guild/EditGuildTagPopupView"},
            { Popups.UpgradeEquipmentPrompt, "scenes/popups/UpgradeEquipmentPrompt"},
            { Popups.WorldMapCastleRewardsPopupView, "scenes/worldmap_castle/CastleRewardsPopupView"},
            { Popups.WorldMapCastleReportsPopupView, "scenes/worldmap_castle/CastleReportsView"},
            { Popups.WorldMapCastleRevengePopupView, "scenes/worldmap_castle/CastleRevengeView"},
            {Popups.GuildRankings, "scenes/popups/GuildRankingsPopupView"},
        };
    }
}
