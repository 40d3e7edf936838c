using System;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.models.dungeon
{
    /// <summary>
    /// The kind of a dungeon (and of the world map an act belongs to). Callers compare it both
    /// with its named values and with plain type numbers, so it is a number with names rather
    /// than an enum: it converts to int implicitly, and an int converts to it explicitly. Several
    /// names stand for the same number.
    /// </summary>
    [JsonConverter(typeof(DungeonTypeJsonConverter))]
    public struct DungeonType : IEquatable<DungeonType>
    {
        public static readonly DungeonType Normal = new DungeonType(0);
        public static readonly DungeonType Limited = new DungeonType(1);
        public static readonly DungeonType RaidBoss = new DungeonType(2);
        public static readonly DungeonType Harvester = new DungeonType(3);
        public static readonly DungeonType Pvp = new DungeonType(4);
        public static readonly DungeonType PersonalBoss = new DungeonType(5);
        public static readonly DungeonType HarvesterRevengeDungeon = new DungeonType(6);
        public static readonly DungeonType KohCastleBattle = new DungeonType(7);
        public static readonly DungeonType KohCastleBattleTutorial = new DungeonType(8);
        public static readonly DungeonType Nightmare = new DungeonType(9);

        // Other names callers use for the same kinds.
        public static readonly DungeonType NORMAL = Normal;
        public static readonly DungeonType CAMPAIGN = Normal;
        public static readonly DungeonType Act = Normal;
        public static readonly DungeonType RAID = RaidBoss;
        public static readonly DungeonType RAID_BOSS = RaidBoss;
        public static readonly DungeonType WorldBoss = RaidBoss;
        public static readonly DungeonType PersonalBossAttempts = Harvester;
        public static readonly DungeonType Personal = PersonalBoss;
        public static readonly DungeonType personal_raid_boss = PersonalBoss;
        public static readonly DungeonType PersonalRaidAttempts = PersonalBoss;
        public static readonly DungeonType Castle = KohCastleBattle;
        public static readonly DungeonType LordsKeep = KohCastleBattle;
        public static readonly DungeonType LordsKeepIntro = KohCastleBattleTutorial;

        private readonly int _value;

        public DungeonType(int value)
        {
            _value = value;
        }

        public static implicit operator int(DungeonType type)
        {
            return type._value;
        }

        public static explicit operator DungeonType(int value)
        {
            return new DungeonType(value);
        }

        public bool Equals(DungeonType other)
        {
            return _value == other._value;
        }

        public override bool Equals(object obj)
        {
            return obj is DungeonType && Equals((DungeonType)obj);
        }

        public override int GetHashCode()
        {
            return _value;
        }

        public override string ToString()
        {
            return _value.ToString();
        }
    }

    /// <summary>
    /// Reads and writes a DungeonType as its number.
    /// </summary>
    public class DungeonTypeJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(DungeonType) || objectType == typeof(DungeonType?);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return objectType == typeof(DungeonType) ? (object)DungeonType.Normal : null;
            }
            return new DungeonType(Convert.ToInt32(reader.Value));
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue((int)(DungeonType)value);
        }
    }
}
