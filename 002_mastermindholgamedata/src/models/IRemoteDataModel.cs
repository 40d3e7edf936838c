/*
 * Declares the read side of the client's player state: the latest server copy of each part, change
 * events for goals, harvesters and the guild store, and lookups built on the held lists. Only
 * PlayerEquipmentList is writable through this contract.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Assets.Plugins.mastermind.gamedata.models.castles;
using mastermind.gamedata.models.castles;
using mastermind.gamedata.models.harvester;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.net;
using mastermind.hol.gamedata.models.player;
using mastermind.hol.gamedata.models.pvp;
using mastermind.hol.gamedata.models.raidboss;

namespace mastermind.hol.gamedata.models
{
    /// <summary>
    /// The player's state as the client holds it, filled from server responses; injected as a
    /// cross-context singleton (the same object as RemoteDataModel.Instance).
    /// </summary>
    public interface IRemoteDataModel
    {
        GameMetadata GameMetadata { get; }
        Player Player { get; }
        PlayerHeroList PlayerHeroList { get; }
        /// <summary>
        /// Writable so callers can swap the list; in RemoteDataModel such a write raises no change
        /// event.
        /// </summary>
        PlayerEquipmentList PlayerEquipmentList { get; set; }
        PlayerItemList PlayerItemList { get; }
        PlayerGoalList PlayerGoalList { get; }
        PlayerDungeonList PlayerDungeonList { get; }
        PlayerPvpBattle PlayerPvpBattle { get; }
        PlayerChatBlockList PlayerChatBlockList { get; }
        PlayerHarvesterList PlayerHarvesterList { get; }
        PlayerHarvesterPvpMatchList PlayerHarvesterPvpMatchList { get; }
        RaidBossDungeonList RaidBossDungeonList { get; }
        GuildStore GuildStore { get; }
        KohCastleList KohCastles { get; }
        KohPlayerRewardList KohPlayerRewardList { get; }

        /// <summary>
        /// In RemoteDataModel each event fires at most once per batch of server results, after the
        /// whole batch is stored, with the part's name as PropertyName.
        /// </summary>
        event PropertyChangedEventHandler PlayerGoalListChanged;
        event PropertyChangedEventHandler PlayerHarvesterListChanged;
        event PropertyChangedEventHandler GuildStoreChanged;

        PlayerHero GetPlayerHero(int staticHeroId);
        List<PlayerEquipment> PlayerEquipmentForHero(int staticHeroId);
        /// <summary>
        /// In RemoteDataModel this sums the quantities of all entries with that static id, giving 0
        /// when none match.
        /// </summary>
        int PlayerQuantityForItemId(int staticItemId);
        int GetPlayerPower();
        bool HasEnhancedEquipment();
    }
}
