using System;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.models.item
{
    /// <summary>
    /// The kind of an item. Callers compare it both with its named values and with plain type
    /// numbers, so like DungeonType it is a number with names: it converts to int implicitly, and
    /// an int converts to it explicitly.
    /// </summary>
    [JsonConverter(typeof(ItemTypeJsonConverter))]
    public struct ItemType : IEquatable<ItemType>
    {
        public static readonly ItemType Material = new ItemType(0);
        public static readonly ItemType Enchant = new ItemType(1);
        public static readonly ItemType Loot = new ItemType(2);
        public static readonly ItemType Keys = new ItemType(3);
        public static readonly ItemType Dungeon = new ItemType(4);
        public static readonly ItemType VipToken = new ItemType(5);
        public static readonly ItemType VipTicket = new ItemType(6);

        // Other names callers use for the same kinds.
        public static readonly ItemType ItemEnchants = Enchant;

        private readonly int _value;

        public ItemType(int value)
        {
            _value = value;
        }

        public static implicit operator int(ItemType type)
        {
            return type._value;
        }

        public static explicit operator ItemType(int value)
        {
            return new ItemType(value);
        }

        public bool Equals(ItemType other)
        {
            return _value == other._value;
        }

        public override bool Equals(object obj)
        {
            return obj is ItemType && Equals((ItemType)obj);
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
    /// Reads and writes an ItemType as its number.
    /// </summary>
    public class ItemTypeJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(ItemType) || objectType == typeof(ItemType?);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return objectType == typeof(ItemType) ? (object)ItemType.Material : null;
            }
            return new ItemType(Convert.ToInt32(reader.Value));
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue((int)(ItemType)value);
        }
    }
}
