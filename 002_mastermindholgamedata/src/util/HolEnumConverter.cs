using System;
using Newtonsoft.Json;
using mastermind.core.util;

namespace mastermind.hol.gamedata.util {
	/// <summary>
	/// Reads and writes enums as the lower-case keys the server and data files use: "raid_personal"
	/// for RaidPersonal. Reading ignores case, '_', '-' and spaces, and also accepts the number.
	/// </summary>
	public class HolEnumConverter : JsonConverter {
		public override bool CanConvert(Type objectType) {
			Type type = Nullable.GetUnderlyingType(objectType) ?? objectType;
			return type.IsEnum;
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
			Type enumType = Nullable.GetUnderlyingType(objectType) ?? objectType;
			if (reader.TokenType == JsonToken.Null) {
				return Nullable.GetUnderlyingType(objectType) != null ? null : Activator.CreateInstance(enumType);
			}

			if (reader.TokenType == JsonToken.Integer) {
				return Enum.ToObject(enumType, Convert.ToInt64(reader.Value));
			}

			object value = EnumForValue(enumType, Convert.ToString(reader.Value));
			if (value == null) {
				throw new JsonSerializationException(string.Format("'{0}' is not a value of {1}", reader.Value, enumType.Name));
			}

			return value;
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
			writer.WriteValue(value.ToString().TitleCaseToKey());
		}

		/// <summary>
		/// The member of enumType that the text names ("pvp_harvester", "PvpHarvester" or "12"),
		/// or null when none does.
		/// </summary>
		public static object EnumForValue(Type enumType, string value) {
			if (value == null) {
				return null;
			}

			long number;
			if (long.TryParse(value, out number)) {
				return Enum.ToObject(enumType, number);
			}

			string wanted = Normalize(value);
			foreach (string name in Enum.GetNames(enumType)) {
				if (Normalize(name) == wanted) {
					return Enum.Parse(enumType, name);
				}
			}

			return null;
		}

		private static string Normalize(string value) {
			return value.Replace("_", string.Empty).Replace("-", string.Empty).Replace(" ", string.Empty).ToLowerInvariant();
		}
	}
}
