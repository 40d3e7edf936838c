// Stand-in for the game's server: its static data. At start the plain SQL text that ships with the
// game (001_Assets/Data/static_data.sql, then the other .sql files beside it by name) is run into
// a fresh SQLite file in a temp folder; that file's bytes are what the client downloads from
// static-data/<version> (the file itself is then removed), and the server reads its own rules
// (goal rewards, refill costs, regen rates, level caps) from an in-memory copy. The version is a
// hash of the SQL text, so it changes whenever the data does; the game metadata's answer builds
// the data again when the text has changed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Data.Sqlite;

namespace GameServerStandIn
{
	public sealed class StaticData : IDisposable
	{
		/// <summary>
		/// The server's own copy of the data, in memory, for its rules.
		/// </summary>
		private readonly SqliteConnection _connection = new SqliteConnection("Data Source=:memory:");

		public string Version { get; private set; }
		public byte[] Bytes { get; private set; }

		private readonly string _sqlPath;

		public StaticData(string sqlPath)
		{
			_sqlPath = sqlPath;
			Refresh();
		}

		/// <summary>
		/// Builds the data again when the SQL text has changed since it was last built (new data
		/// deployed while the server runs), so that the version it reports and serves changes.
		/// </summary>
		public void Refresh()
		{
			string sqlPath = _sqlPath;
			string sql = string.Concat(new[] { sqlPath }.Concat(Directory.EnumerateFiles(Path.GetDirectoryName(Path.GetFullPath(sqlPath)), "*.sql")
				.Where(x => Path.GetFileName(x) != Path.GetFileName(sqlPath)).OrderBy(x => x, StringComparer.Ordinal)).Select(File.ReadAllText));
			string version = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(sql))).ToLowerInvariant();
			if (version == Version)
			{
				return;
			}

			Version = version;
			string folder = Path.Combine(Path.GetTempPath(), "gameserver-" + Environment.ProcessId + "-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			try
			{
				string path = Path.Combine(folder, "static_data_" + Version + ".db");
				var builder = new SqliteConnectionStringBuilder { DataSource = path, Mode = SqliteOpenMode.ReadWriteCreate, Pooling = false };
				using (var file = new SqliteConnection(builder.ToString()))
				{
					file.Open();
					using (var command = file.CreateCommand())
					{
						command.CommandText = sql;
						command.ExecuteNonQuery();
					}

					if (_connection.State != System.Data.ConnectionState.Open)
					{
						_connection.Open();
					}

					file.BackupDatabase(_connection);
				}

				Bytes = File.ReadAllBytes(path);
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		/// <summary>
		/// A game_prop value by name ("energy_refill_cost"), or null.
		/// </summary>
		public string GameProp(string name)
		{
			object value = Value(Row("game_prop", "name", name), "value");
			return value != null ? Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) : null;
		}

		public double GamePropNumber(string name)
		{
			return double.TryParse(GameProp(name), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double value) ? value : 0;
		}

		/// <summary>
		/// The first row of a table whose column equals the value, or null.
		/// </summary>
		public Dictionary<string, object> Row(string table, string column, object value)
		{
			return Rows(table, column, value).FirstOrDefault();
		}

		/// <summary>
		/// The rows of a table whose column equals the value (none when the table or column does
		/// not exist). Column names match as the client's reader matches them: "max_energy",
		/// "MaxEnergy" and "maxenergy" are one name. Table and column names are the server's own
		/// constants; the value is a parameter.
		/// </summary>
		public List<Dictionary<string, object>> Rows(string table, string column, object value)
		{
			var rows = new List<Dictionary<string, object>>();
			using (var command = _connection.CreateCommand())
			{
				command.CommandText = "SELECT name FROM pragma_table_info($table)";
				command.Parameters.AddWithValue("$table", table);
				string actualColumn = null;
				using (var reader = command.ExecuteReader())
				{
					while (reader.Read() && actualColumn == null)
					{
						if (Simplify(reader.GetString(0)) == Simplify(column))
						{
							actualColumn = reader.GetString(0);
						}
					}
				}

				if (actualColumn == null)
				{
					return rows;
				}

				command.Parameters.Clear();
				command.CommandText = "SELECT * FROM \"" + table + "\" WHERE \"" + actualColumn + "\" = $value";
				command.Parameters.AddWithValue("$value", value);
				using (var reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						var row = new Dictionary<string, object>();
						for (int i = 0; i < reader.FieldCount; i++)
						{
							row[Simplify(reader.GetName(i))] = reader.IsDBNull(i) ? null : reader.GetValue(i);
						}

						rows.Add(row);
					}
				}
			}

			return rows;
		}

		/// <summary>
		/// A column of a row read by Row, or null.
		/// </summary>
		public static object Value(Dictionary<string, object> row, string column)
		{
			return row != null && row.TryGetValue(Simplify(column), out object value) ? value : null;
		}

		public static long Number(Dictionary<string, object> row, string column)
		{
			object value = Value(row, column);
			return value == null ? 0 : Convert.ToInt64(value, System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Whether an event row runs now. Its runs recur every recurrence_seconds from start_time
		/// (once when 0), each as long as the first; runStart is when the running (or else the last)
		/// run began, -1 before the first.
		/// </summary>
		public static bool EventRuns(Dictionary<string, object> staticEvent, long now, out long runStart)
		{
			long start = Number(staticEvent, "start_time");
			long recurrence = Number(staticEvent, "recurrence_seconds");
			runStart = now < start ? -1 : recurrence > 0 ? start + (now - start) / recurrence * recurrence : start;
			return runStart >= 0 && now < runStart + Number(staticEvent, "end_time") - start;
		}

		/// <summary>
		/// Whether an event of a limited tag runs now (no tag: always).
		/// </summary>
		public bool TagRuns(string tag)
		{
			return string.IsNullOrEmpty(tag) || Rows("event", "tag", tag).Any(x => EventRuns(x, (long)PlayerState.Now, out _));
		}

		private static string Simplify(string name)
		{
			return name.Replace("_", string.Empty).ToLowerInvariant();
		}

		public void Dispose()
		{
			_connection.Dispose();
		}
	}
}
