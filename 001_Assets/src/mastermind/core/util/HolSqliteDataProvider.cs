using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using mastermind.hol.gamedata.models;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace mastermind.core.util
{
	/// <summary>
	/// Reads the static-data SQLite file into a HolDataModel: each table named by a
	/// HolInterfaceMapping fills the list of that property, one row object per table row. A
	/// column fills the row property of the same name (snake_case column, PascalCase property,
	/// or the property's JSON name); numbers, text and booleans are taken as they are, other
	/// property types (lists, references, vectors) are read from JSON text in the column.
	/// </summary>
	public class HolSqliteDataProvider
	{
		private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
		{
			ContractResolver = new DefaultContractResolver { NamingStrategy = new SnakeCaseNamingStrategy() },
			Converters = { new StringEnumConverter() },
			MissingMemberHandling = MissingMemberHandling.Ignore,
		};

		/// <summary>
		/// The tables read by LoadPath.
		/// </summary>
		public HolDataModel DataModel { get; private set; }

		/// <summary>
		/// Opens the file at path and reads every mapped table. The shipped file is not
		/// encrypted, so the key is not used. With readOnly the file is opened read-only.
		/// </summary>
		public HolSqliteDataProvider LoadPath(string path, string key, bool readOnly)
		{
			var builder = new SqliteConnectionStringBuilder
			{
				DataSource = path,
				Mode = readOnly ? SqliteOpenMode.ReadOnly : SqliteOpenMode.ReadWriteCreate,
				Pooling = false,
			};
			var model = new HolDataModel();
			using (var connection = new SqliteConnection(builder.ToString()))
			{
				connection.Open();
				foreach (PropertyInfo table in typeof(HolDataModel).GetProperties())
				{
					var mapping = (HolInterfaceMapping)Attribute.GetCustomAttribute(table, typeof(HolInterfaceMapping));
					if (mapping == null || string.IsNullOrEmpty(mapping.TableName))
					{
						continue;
					}
					table.SetValue(model, ReadTable(connection, mapping.TableName, table.PropertyType), null);
				}
			}
			DataModel = model;
			return this;
		}

		private static bool TableExists(SqliteConnection connection, string tableName)
		{
			using (SqliteCommand command = connection.CreateCommand())
			{
				command.CommandText = "SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = $name";
				command.Parameters.AddWithValue("$name", tableName);
				return System.Convert.ToInt64(command.ExecuteScalar()) > 0;
			}
		}

		/// <summary>
		/// Reads one table into a new list of the property's type; a table missing from the file
		/// gives an empty list.
		/// </summary>
		private static IList ReadTable(SqliteConnection connection, string tableName, Type listType)
		{
			var rows = (IList)Activator.CreateInstance(listType);
			if (!TableExists(connection, tableName))
			{
				return rows;
			}
			Type rowType = listType.GetGenericArguments()[0];
			using (SqliteCommand command = connection.CreateCommand())
			{
				// The name comes from the mapping attributes, quoted as an identifier.
				command.CommandText = "SELECT * FROM \"" + tableName.Replace("\"", "\"\"") + "\"";
				using (SqliteDataReader reader = command.ExecuteReader())
				{
					var columns = new PropertyInfo[reader.FieldCount];
					Dictionary<string, PropertyInfo> properties = WritableProperties(rowType);
					for (int i = 0; i < reader.FieldCount; i++)
					{
						properties.TryGetValue(Simplify(reader.GetName(i)), out columns[i]);
					}
					while (reader.Read())
					{
						object row = Activator.CreateInstance(rowType);
						for (int i = 0; i < columns.Length; i++)
						{
							if (columns[i] == null || reader.IsDBNull(i))
							{
								continue;
							}
							try
							{
								columns[i].SetValue(row, ConvertColumn(reader.GetValue(i), columns[i].PropertyType), null);
							}
							catch (Exception e)
							{
								throw new FormatException(string.Format("{0}.{1}: {2}", tableName, reader.GetName(i), e.Message), e);
							}
						}
						rows.Add(row);
					}
				}
			}
			return rows;
		}

		/// <summary>
		/// "arena_height", "ArenaHeight" and "arenaheight" all become "arenaheight".
		/// </summary>
		private static string Simplify(string name)
		{
			return name.Replace("_", string.Empty).ToLowerInvariant();
		}

		/// <summary>
		/// The settable row properties by simplified name. A property's JSON name wins over
		/// another property's own name (e.g. "heroes" fills HeroesIds, not Heroes); computed
		/// properties marked JsonIgnore are left out; a hiding property wins over the hidden one.
		/// </summary>
		private static Dictionary<string, PropertyInfo> WritableProperties(Type rowType)
		{
			var byOwnName = new Dictionary<string, PropertyInfo>();
			var byJsonName = new Dictionary<string, PropertyInfo>();
			foreach (PropertyInfo property in rowType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (property.GetSetMethod() == null || property.GetIndexParameters().Length > 0
					|| Attribute.IsDefined(property, typeof(JsonIgnoreAttribute)))
				{
					continue;
				}
				var json = (JsonPropertyAttribute)Attribute.GetCustomAttribute(property, typeof(JsonPropertyAttribute));
				Dictionary<string, PropertyInfo> target = json != null && json.PropertyName != null ? byJsonName : byOwnName;
				string name = Simplify(json != null && json.PropertyName != null ? json.PropertyName : property.Name);
				PropertyInfo other;
				if (target.TryGetValue(name, out other) && !property.DeclaringType.IsSubclassOf(other.DeclaringType))
				{
					continue;
				}
				target[name] = property;
			}
			foreach (KeyValuePair<string, PropertyInfo> pair in byJsonName)
			{
				byOwnName[pair.Key] = pair.Value;
			}
			return byOwnName;
		}

		private static object ConvertColumn(object value, Type type)
		{
			Type target = Nullable.GetUnderlyingType(type) ?? type;
			string text = value as string;
			if (target == typeof(string))
			{
				return text ?? System.Convert.ToString(value, CultureInfo.InvariantCulture);
			}
			if (target.IsEnum)
			{
				if (text != null)
				{
					long number;
					return long.TryParse(text, out number) ? Enum.ToObject(target, number) : Enum.Parse(target, text.Trim(), true);
				}
				return Enum.ToObject(target, System.Convert.ToInt64(value, CultureInfo.InvariantCulture));
			}
			if (target == typeof(bool) && text == null)
			{
				return System.Convert.ToInt64(value, CultureInfo.InvariantCulture) != 0;
			}
			if (target.IsPrimitive || target == typeof(decimal))
			{
				if (text != null)
				{
					if (target == typeof(bool))
					{
						return text.Trim() == "1" || text.Trim().Equals("true", StringComparison.OrdinalIgnoreCase);
					}
					return System.Convert.ChangeType(double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture), target, CultureInfo.InvariantCulture);
				}
				return System.Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
			}
			// Any other type is JSON: text as stored, or a bare number for types that read one.
			string json = text ?? System.Convert.ToString(value, CultureInfo.InvariantCulture);
			return JsonConvert.DeserializeObject(json, type, JsonSettings);
		}
	}
}
