/*
 * Defines the shared base for static game-data records: an id, a name and a display name that
 * falls back to the name. It also registers each protobuf-net subtype, so a StaticModel reference
 * can be serialized and read back as its concrete class. The second namespace block adds two plain
 * user models that carry no serialization attributes.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace mastermind.hol.gamedata.models.common
{
    // Each ProtoInclude tag marks one subtype in the stream and shares the field-number space with
    // the ProtoMember tags below. A tag must therefore stay unique and must keep its meaning once
    // data has been written with it.
    [ProtoContract]
    [ProtoInclude(101, typeof(mastermind.hol.gamedata.models.battle.StaticAffix))]
    [ProtoInclude(102, typeof(mastermind.hol.gamedata.models.dungeon.StaticBattle))]
    [ProtoInclude(103, typeof(mastermind.hol.gamedata.models.dungeon.StaticBattleCategory))]
    [ProtoInclude(104, typeof(mastermind.hol.gamedata.models.battle.StaticEffect))]
    [ProtoInclude(105, typeof(mastermind.hol.gamedata.models.equipment.StaticEnhanceMatchBonus))]
    [ProtoInclude(106, typeof(mastermind.hol.gamedata.models.equipment.StaticEquipment))]
    [ProtoInclude(107, typeof(mastermind.hol.gamedata.models.equipment.StaticEquipmentLevel))]
    [ProtoInclude(108, typeof(mastermind.hol.gamedata.models.equipment.StaticEquipmentSlot))]
    [ProtoInclude(109, typeof(mastermind.hol.gamedata.models.error.StaticErrorString))]
    [ProtoInclude(110, typeof(mastermind.hol.gamedata.models.guild.StaticGuildRank))]
    [ProtoInclude(111, typeof(mastermind.hol.gamedata.models.hero.StaticHero))]
    [ProtoInclude(114, typeof(mastermind.hol.gamedata.models.leaderboard.StaticLeaderboardTier))]
    [ProtoInclude(115, typeof(mastermind.hol.gamedata.models.common.StaticLimitedModel))]
    [ProtoInclude(116, typeof(mastermind.hol.gamedata.models.loot.StaticLoot))]
    [ProtoInclude(117, typeof(mastermind.hol.gamedata.models.loot.StaticLootCategory))]
    [ProtoInclude(118, typeof(mastermind.hol.gamedata.models.dungeon.StaticMonster))]
    [ProtoInclude(119, typeof(mastermind.hol.gamedata.models.dungeon.StaticMonsterCategory))]
    [ProtoInclude(120, typeof(mastermind.hol.gamedata.models.player.StaticPlayerLevel))]
    [ProtoInclude(121, typeof(mastermind.hol.gamedata.models.pvp.StaticPvpLeague))]
    [ProtoInclude(122, typeof(mastermind.hol.gamedata.models.loot.StaticRarity))]
    [ProtoInclude(123, typeof(mastermind.hol.gamedata.models.battle.StaticSkill))]
    [ProtoInclude(124, typeof(mastermind.hol.gamedata.models.battle.StaticSoundFx))]
    [ProtoInclude(125, typeof(mastermind.hol.gamedata.models.tutorial.StaticTutorial))]
    [ProtoInclude(126, typeof(mastermind.hol.gamedata.models.battle.StaticVisualFx))]
    [ProtoInclude(127, typeof(mastermind.hol.gamedata.models.events.StaticEvent))]
    [ProtoInclude(128, typeof(mastermind.hol.gamedata.models.property.StaticGamePropEntry))]
    [ProtoInclude(129, typeof(mastermind.hol.gamedata.models.localization.StaticLocalization))]
    [ProtoInclude(130, typeof(mastermind.hol.gamedata.models.item.StaticHowToGet))]
    [ProtoInclude(131, typeof(mastermind.hol.gamedata.models.raidboss.StaticRaidBossDifficulty))]
    [ProtoInclude(132, typeof(mastermind.hol.gamedata.models.dungeon.StaticWorldLocation))]
    [ProtoInclude(133, typeof(mastermind.hol.gamedata.models.dungeon.StaticAct))]
    [ProtoInclude(134, typeof(mastermind.hol.gamedata.models.item.StaticItemUpgradeRank))]
    [ProtoInclude(135, typeof(mastermind.hol.gamedata.models.localization.StaticLocaleSetting))]
    [ProtoInclude(136, typeof(mastermind.hol.gamedata.models.dungeon_tips.StaticDungeonTip))]
    [ProtoInclude(137, typeof(mastermind.gamedata.models.castles.StaticKoh))]
    [ProtoInclude(138, typeof(mastermind.gamedata.models.castles.StaticKohCastle))]
    [ProtoInclude(139, typeof(mastermind.gamedata.models.pvp_fake_player.StaticPvpFakePlayer))]
    [ProtoInclude(140, typeof(mastermind.hol.gamedata.models.castles.StaticKohAffix))]
    public class StaticModel : IHolModel, IStaticModel
    {
        // Backing store for DisplayName; a null here means the getter falls back to Name.
        string _displayName;

        [ProtoMember(1)]
        public int Id { get; set; }

        [ProtoMember(2)]
        public string Name { get; set; }

        [ProtoMember(3)]
        public string DisplayName
        {
            // If no display name has been stored, Name is returned instead, so a record with only
            // Name set still shows a label.
            get { return _displayName != null ? _displayName : this.Name; }
            // Assigning the literal text "null" is ignored and keeps the earlier value. An actual
            // null is stored, which restores the fallback to Name.
            set { if (value != "null") { this._displayName = value; } }
        }

        /* INTERFACE */
        [Newtonsoft.Json.JsonIgnore, ProtoIgnore]
        public string MenuId { get { return this.Id.ToString(); } }
    }
}

namespace mastermind.hol.gamedata.models.common
{
    /// <summary>
    /// Wraps a list of User records; Users stays null until assigned.
    /// </summary>
    public class UserList : RemoteModel
    {
        public List<User> Users { get; set; }
    }

    /// <summary>
    /// One user record linking platform account ids to a player id, plus two device flags.
    /// </summary>
    public class User : RemoteModel
    {
        public string GameCenterId { get; set; }
        public string GooglePlayId { get; set; }
        public bool IsDefaultDevice { get; set; }
        public bool UseDefaultDevice { get; set; }
        public string PlayerId { get; set; }
    }
}
