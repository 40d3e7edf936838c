using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using GameServerStandIn;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.gamedata.models.player;
using mastermind.hol.gamedata.models.property;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Loads a few static rows into the game's static data, from a small SQLite file built with
	/// parameterised inserts, through HolSqliteDataProvider and StaticDataModel.
	/// </summary>
	internal static class StaticRows
	{
		public static void Load(string version, params string[] tablesAndRows)
		{
			string path = Path.Combine(Path.GetTempPath(), "rules-" + Guid.NewGuid().ToString("N") + ".sqlite");
			using (var connection = new SqliteConnection("Data Source=" + path + ";Pooling=False"))
			{
				connection.Open();
				// "table(col, ...)" creates the table; "table|v1|v2|..." inserts a row of it.
				foreach (string entry in tablesAndRows)
				{
					using (SqliteCommand command = connection.CreateCommand())
					{
						string[] parts = entry.Split('|');
						if (parts.Length == 1)
						{
							command.CommandText = "CREATE TABLE " + entry;
						}
						else
						{
							var names = new string[parts.Length - 1];
							for (int i = 1; i < parts.Length; i++)
							{
								names[i - 1] = "$p" + i;
								command.Parameters.AddWithValue(names[i - 1], parts[i]);
							}
							command.CommandText = "INSERT INTO " + parts[0] + " VALUES (" + string.Join(", ", names) + ")";
						}
						command.ExecuteNonQuery();
					}
				}
			}
			StaticDataModel.Instance.PopulateStaticDataProvider(new HolSqliteDataProvider().LoadPath(path, null, true), version);
			File.Delete(path);
		}
	}

	/// <summary>
	/// The static-data rules the start and home jobs rest on: daily reward goals and their
	/// intervals, resources regenerating at the game props' rates, and string lookup.
	/// </summary>
	public class StaticDataRulesTests
	{
		private const long Start = 1700000000;
		private const long Day = 86400;

		[Fact]
		public void DailyRewardIsClaimableWhenCompleteAndItsIntervalTurnsOverAtTheBoundary()
		{
			StaticRows.Load("rules-goals",
				"goal(id INTEGER, requirement_quantity INTEGER, recurrence_start_time INTEGER, recurrence_seconds INTEGER, home_display_order INTEGER)",
				"goal|1|1|" + Start + "|" + Day + "|1",
				"goal|2|3|0|0|0");
			var tile = new PlayerGoal { StaticGoalId = 1 };
			var list = new PlayerGoalList { Goals = new List<PlayerGoal> { tile, new PlayerGoal { StaticGoalId = 2, TargetQuantity = 3 }, new PlayerGoal { StaticGoalId = 99 } } };

			// Only goals with a home display order are tiles; a goal missing from the data is none.
			Assert.Equal(new[] { tile }, list.GetDailyRewardGoals());
			Assert.False(tile.IsClaimable());
			tile.TargetQuantity = 1;
			Assert.True(tile.IsClaimable());
			tile.RewardClaimed = true;
			Assert.False(tile.IsClaimable());

			// The tiles are rebuilt when the server's copy of a goal differs in claim or progress.
			var shown = new List<PlayerGoal> { new PlayerGoal { StaticGoalId = 1, TargetQuantity = 1 } };
			Assert.False(PlayerGoalList.IsListUptoDate(list.GetDailyRewardGoals(), shown));
			Assert.True(PlayerGoalList.IsListUptoDate(new List<PlayerGoal> { new PlayerGoal { StaticGoalId = 1, TargetQuantity = 1 } }, shown));

			// The countdown runs to the end of the current interval and a new one begins at the
			// boundary, also before the first start; a goal that does not repeat has no end.
			IStaticGoal daily = tile.StaticGoal;
			Assert.Equal(TimeSpan.FromSeconds(1), daily.TimeSpanWithinCurrentRecurringInterval(new MmDateTime(Start + Day - 1)));
			Assert.Equal(TimeSpan.FromSeconds(Day), daily.TimeSpanWithinCurrentRecurringInterval(new MmDateTime(Start + Day)));
			Assert.Equal(Start, daily.GetStartDate(new MmDateTime(Start + Day - 1)).UnixTime);
			Assert.Equal(Start + Day, daily.GetStartDate(new MmDateTime(Start + Day + 5)).UnixTime);
			Assert.Equal(TimeSpan.FromSeconds(10), daily.TimeSpanWithinCurrentRecurringInterval(new MmDateTime(Start - 10)));
			Assert.Equal(Start - Day, daily.GetStartDate(new MmDateTime(Start - 10)).UnixTime);
			Assert.Equal(TimeSpan.MaxValue, list.Goals[1].StaticGoal.TimeSpanWithinCurrentRecurringInterval(new MmDateTime(Start)));
		}

		[Fact]
		public void EnergyRegeneratesFromItsLastUpdateAtTheLoadedRateUpToItsTotal()
		{
			const string props = "game_prop(id INTEGER, name TEXT, value TEXT)";
			StaticRows.Load("rules-props-a", props, "game_prop|1|energy_regen_per_minute|0.2", "game_prop|2|enable_vip|1");
			Player player = FromServer(3, 661);
			Player full = FromServer(3, 36000);
			Player refilled = FromServer(25, 36000);

			// One point each 5 minutes: 11 minutes give 2; hours fill it to the total and no more;
			// an amount above the total stays.
			Assert.Equal(5, player.Energy);
			Assert.Equal(20, full.Energy);
			Assert.Equal(25, refilled.Energy);
			Assert.True(StaticGameProp.EnableVip);

			// New static data brings its own rates.
			StaticRows.Load("rules-props-b", props, "game_prop|1|energy_regen_per_minute|1");
			Assert.Equal(14, player.Energy);
			Assert.False(StaticGameProp.EnableVip);
		}

		/// <summary>
		/// The player as the server sends it, with 20 energy at most, updated secondsAgo.
		/// </summary>
		private static Player FromServer(int energy, double secondsAgo)
		{
			string updated = (MmDateTime.Now.SecondsSinceEpoch() - secondsAgo).ToString(CultureInfo.InvariantCulture);
			string json = "{\"energy\": " + energy + ", \"total_energy\": 20, \"energy_last_updated\": " + updated + "}";
			return JsonConvert.DeserializeObject<Player>(json, new JsonSerializerSettings { ContractResolver = new HolContractResolver() });
		}

		[Fact]
		public void StringsFallBackFromLocaleToLanguageToDefaultToKey()
		{
			string data = Path.Combine(Path.GetTempPath(), "rules-l10n-" + Guid.NewGuid().ToString("N"));
			Engine.Initialize(Path.Combine(GameServer.RepositoryRoot, "001_Assets"), data);
			StaticRows.Load("rules-l10n",
				"localization(id INTEGER, \"key\" TEXT, value TEXT)",
				"translation(id INTEGER, \"key\" TEXT, locale TEXT, value TEXT)",
				"localization|1|RULES_A|A", "localization|2|RULES_B|B", "localization|3|RULES_C|C",
				"translation|1|RULES_A|fr-CA|A fr-CA", "translation|2|RULES_A|fr|A fr", "translation|3|RULES_B|fr|B fr");
			try
			{
				LocalizationModel.Instance.CultureInfo = new CultureInfo("fr-CA");
				Assert.Equal("A fr-CA", LocalizationModel.Instance.Get("RULES_A"));
				Assert.Equal("B fr", LocalizationModel.Instance.Get("RULES_B"));
				Assert.Equal("C", LocalizationModel.Instance.Get("RULES_C"));
				Assert.Equal("RULES_NONE", LocalizationModel.Instance.Get("RULES_NONE"));
			}
			finally
			{
				LocalizationModel.Instance.CultureInfo = new CultureInfo(LocalizationModel.DefaultLocale);
				Directory.Delete(data, true);
			}
		}
	}
}
