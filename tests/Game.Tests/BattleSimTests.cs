/*
 * Runs whole dungeons through the battle simulation without a scene. LoadStaticData writes a few
 * skill, monster, hero and equipment rows to a temporary SQLite file and loads them into the
 * shared StaticDataModel. Each Dungeon then installs a fresh BattleProxy, hooks its completion and
 * death events, and initializes it with the battle configs. A test loads a battle, queues user
 * actions on the proxy and advances the BattleTimer in 1/30 s frames until a completion event
 * arrives, then checks the model, the runner and the recorded input. The steps run in a fixed
 * order: construct, LoadBattle, enqueue, play, and LoadBattle again for the next battle. Static
 * singletons are shared (static data, proxy, character factory, persisted dungeon data), which is
 * why the class sits in the non-parallel collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using mastermind.core.util;
using mastermind.hol.battlesim;
using mastermind.hol.battlesim.model;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.config;
using mastermind.hol.gamedata.models.equipment;
using Microsoft.Data.Sqlite;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The battle tests share the game's static data and battle proxy, so they run on their own.
	/// </summary>
	[CollectionDefinition("BattleSim", DisableParallelization = true)]
	public class BattleSimCollection
	{
	}

	/// <summary>
	/// Drives dungeons through the battle simulation (proxy, runner, model, characters, skills)
	/// from a configured dungeon to its end, with a few static rows in a small SQLite file.
	/// </summary>
	[Collection("BattleSim")]
	public class BattleSimTests
	{
		/// <summary>
		/// Ids tie the SQLite rows to the configs built by Hero and Monster; Knight's id, as a
		/// string, is also the key read back from GetHeroesControlled.
		/// </summary>
		private const int StrikeSkill = 1;
		private const int ClawSkill = 2;
		private const int Knight = 10;
		private const int Goblin = 100;
		private const int Ogre = 101;
		private const int Sword = 1000;
		private const int Stick = 1001;

		/// <summary>
		/// One battle's setup: the heroes and monsters given.
		/// </summary>
		private class TestBattleConfig : IBattleConfig
		{
			/// <summary>
			/// Both lists are handed out as they are by the getters below, so tests fill them after
			/// constructing the config and the proxy sees those very lists.
			/// </summary>
			public List<BattleHeroConfig> Players = new List<BattleHeroConfig>();
			public List<BattleHeroConfig> Monsters = new List<BattleHeroConfig>();

			public int ArenaWidth { get { return 20; } }
			public int ArenaHeight { get { return 10; } }
			/// <summary>
			/// Tests set it to 0 and 1 to order the battles of one dungeon; TimeLimit and DamageCap
			/// are left at 0.
			/// </summary>
			public int BattleIndex { get; set; }
			public int TimeLimit { get; set; }
			public int DamageCap { get; set; }
			public bool IsPvp { get { return false; } }
			public string DisplayName { get { return "TEST_BATTLE"; } }
			public string MapDisplayName { get { return "TEST_MAP"; } }
			public List<BattleHeroConfig> GetPlayerHeroConfigs() { return Players; }
			public List<BattleHeroConfig> GetNonPlayerHeroConfigs() { return Monsters; }
			public int GetTimeEntered() { return 1000; }
		}

		/// <summary>
		/// LoadStaticData stamps this on StaticDataModel and uses it as its already-loaded marker;
		/// the resume test also expects the saved run to carry it as DataVersion.
		/// </summary>
		private const string StaticDataVersion = "battlesim-test";

		/// <summary>
		/// Skills: Strike (hero auto-attack, 10 + attack), Claw (monster auto-attack, 8). A goblin
		/// of 60 health, an ogre of 5000; a sword (30 attack, 200 health) and a stick (1 attack,
		/// 50 health).
		/// </summary>
		private static void LoadStaticData()
		{
			// StaticDataModel.Instance lives for the whole test process, so every Dungeon after
			// the first reuses the rows loaded here and writes no new file.
			if (StaticDataModel.Instance.Version == StaticDataVersion)
			{
				return;
			}
			// A new GUID per load keeps the file name unique. Pooling=False makes disposing the
			// connection close the file instead of keeping it in a pool, so File.Delete below can
			// remove it.
			string path = Path.Combine(Path.GetTempPath(), "battlesim-" + Guid.NewGuid().ToString("N") + ".sqlite");
			using (var connection = new SqliteConnection("Data Source=" + path + ";Pooling=False"))
			{
				connection.Open();
				// The INSERTs below give their values by position, so the column order in these
				// CREATE statements must match them.
				Execute(connection, "CREATE TABLE skill (id INTEGER, name TEXT, is_activatable INTEGER, target_type TEXT, target_list_type TEXT, power_base_amount INTEGER, power_scalar REAL, min_level INTEGER, max_level INTEGER, min_level_cooldown_seconds REAL, max_level_cooldown_seconds REAL, max_range_yards REAL)");
				Execute(connection, "CREATE TABLE monster (id INTEGER, name TEXT, character TEXT, health INTEGER, skills TEXT, rank TEXT)");
				Execute(connection, "CREATE TABLE hero (id INTEGER, name TEXT, character TEXT)");
				Execute(connection, "CREATE TABLE equipment (id INTEGER, name TEXT, attack_stat REAL, health_stat REAL, healing_stat REAL, max_level INTEGER, skills TEXT)");
				Insert(connection, "INSERT INTO skill VALUES ($id, $name, 0, 'Enemy', 'Single', $power, $scalar, 1, 1, 1.0, 1.0, 3.0)",
					new Dictionary<string, object> { { "$id", StrikeSkill }, { "$name", "Strike" }, { "$power", 10 }, { "$scalar", 1.0 } });
				Insert(connection, "INSERT INTO skill VALUES ($id, $name, 0, 'Enemy', 'Single', $power, $scalar, 1, 1, 1.0, 1.0, 3.0)",
					new Dictionary<string, object> { { "$id", ClawSkill }, { "$name", "Claw" }, { "$power", 8 }, { "$scalar", 0.0 } });
				// Skill lists are JSON arrays of {static_skill_id, level}; goblin and ogre share
				// this one Claw entry and differ only in health (60 and 5000) and rank.
				string clawSkills = "[{\"static_skill_id\": " + ClawSkill + ", \"level\": 1}]";
				Insert(connection, "INSERT INTO monster VALUES ($id, $name, 'goblin', $health, $skills, 'Normal')",
					new Dictionary<string, object> { { "$id", Goblin }, { "$name", "Goblin" }, { "$health", 60 }, { "$skills", clawSkills } });
				Insert(connection, "INSERT INTO monster VALUES ($id, $name, 'ogre', $health, $skills, 'Boss')",
					new Dictionary<string, object> { { "$id", Ogre }, { "$name", "Ogre" }, { "$health", 5000 }, { "$skills", clawSkills } });
				Insert(connection, "INSERT INTO hero VALUES ($id, $name, 'knight')",
					new Dictionary<string, object> { { "$id", Knight }, { "$name", "Knight" } });
				string strikeSkills = "[{\"static_skill_id\": " + StrikeSkill + ", \"level\": 1}]";
				// The hero table has no skill or stat columns, so the knight's Strike and its
				// stats come through its equipment; this is why the first test sees 200 health
				// with the sword.
				Insert(connection, "INSERT INTO equipment VALUES ($id, $name, $attack, $health, 0, 1, $skills)",
					new Dictionary<string, object> { { "$id", Sword }, { "$name", "Sword" }, { "$attack", 30.0 }, { "$health", 200.0 }, { "$skills", strikeSkills } });
				Insert(connection, "INSERT INTO equipment VALUES ($id, $name, $attack, $health, 0, 1, $skills)",
					new Dictionary<string, object> { { "$id", Stick }, { "$name", "Stick" }, { "$attack", 1.0 }, { "$health", 50.0 }, { "$skills", strikeSkills } });
			}
			// The provider reads the file here and the file is deleted right after, so nothing
			// loaded may go back to it later.
			StaticDataModel.Instance.PopulateStaticDataProvider(new HolSqliteDataProvider().LoadPath(path, null, true), StaticDataVersion);
			File.Delete(path);
		}

		private static void Execute(SqliteConnection connection, string sql)
		{
			using (SqliteCommand command = connection.CreateCommand())
			{
				command.CommandText = sql;
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Values are bound as named $ parameters; AddWithValue takes the SQLite type from the CLR
		/// value, so ints are stored as INTEGER and doubles as REAL.
		/// </summary>
		private static void Insert(SqliteConnection connection, string sql, Dictionary<string, object> values)
		{
			using (SqliteCommand command = connection.CreateCommand())
			{
				command.CommandText = sql;
				foreach (KeyValuePair<string, object> value in values)
				{
					command.Parameters.AddWithValue(value.Key, value.Value);
				}
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Every hero is the same knight (unique id 1) holding one item with unique id 7 at level
		/// 1; only the equipment id and the x position vary.
		/// </summary>
		private static BattleHeroConfig Hero(int equipmentId, float x)
		{
			return new BattleHeroConfig
			{
				Type = BattleHeroType.Hero,
				TypeId = Knight,
				UniqueId = 1,
				IsPlayer = true,
				Position = new MMVector3(x, 0f, 0f),
				Equipment = new List<PlayerEquipment> { new PlayerEquipment { UniqueId = 7, StaticId = equipmentId, Level = 1 } }
			};
		}

		/// <summary>
		/// Each test gives its monsters unique ids of their own (501 to 503, 601, 701, 702), so no
		/// two monsters share one.
		/// </summary>
		private static BattleHeroConfig Monster(int monsterId, int uniqueId, float x)
		{
			return new BattleHeroConfig
			{
				Type = BattleHeroType.Monster,
				TypeId = monsterId,
				UniqueId = uniqueId,
				Position = new MMVector3(x, 0f, 0f)
			};
		}

		/// <summary>
		/// A battle scene's worth of simulation: proxy, model, clock and runner, set up for configs.
		/// </summary>
		private class Dungeon
		{
			public readonly BattleModel Model = new BattleModel();
			public readonly BattleTimer Timer = new BattleTimer(1, null);
			public readonly BattleProxy Proxy;
			public readonly BattleRunner Runner;
			/// <summary>
			/// Counts OnBattleCompleted over the dungeon's life; PlayUntilComplete compares it with
			/// its starting value to spot the end of the current battle.
			/// </summary>
			public int Completions;
			public readonly List<IBattleCharacter> Died = new List<IBattleCharacter>();

			public Dungeon(List<IBattleConfig> configs, bool saved = false)
			{
				// Each Dungeon replaces BattleProxy.Instance and the character factory, so once a
				// second Dungeon is built in a test, the first one's proxy is no longer the
				// installed one; each Dungeon's handlers are on its own proxy only.
				LoadStaticData();
				BattleCharacterProvider.Instance.Factory = new BattleCharacterFactory();
				BattleProxy.Instance = new BattleProxy();
				Proxy = BattleProxy.Instance;
				Runner = new BattleRunner();
				Proxy.OnBattleCompleted += () => Completions++;
				Proxy.OnCharacterDied += character => Died.Add(character);
				// A tutorial run is given its record and saves nothing; otherwise the run is saved
				// and a saved run of the same entry is resumed.
				if (saved)
				{
					Proxy.Initialize(Model, Timer, configs, 1000, null, false);
				}
				else
				{
					Proxy.Initialize(Model, Timer, configs, 1000, new DungeonUserInput { Seed = 0x11 }, true);
				}
			}

			public List<IBattleCharacter> LoadBattle()
			{
				List<IBattleCharacter> loaded = null;
				bool loadedOk = false;
				// The assert right after relies on LoadBattleConfig invoking the callback before
				// it returns; otherwise loadedOk is still false and the test fails.
				Proxy.LoadBattleConfig((characters, success) =>
				{
					loaded = characters;
					loadedOk = success;
				});
				Assert.True(loadedOk);
				return loaded;
			}

			/// <summary>
			/// Plays a fixed number of frames without waiting for the battle to end; 60 frames are
			/// 2 s of battle time.
			/// </summary>
			public void PlayFrames(int frames)
			{
				Proxy.StartBattle();
				for (int frame = 0; frame < frames; frame++)
				{
					Timer.Advance(1.0 / 30.0);
				}
			}

			/// <summary>
			/// Frames of 1/30 s until the battle completes; the number of battle steps it took.
			/// </summary>
			public int PlayUntilComplete()
			{
				int completionsBefore = Completions;
				Proxy.StartBattle();
				// The loop is capped at 30 × 600 = 18000 frames, 600 s of battle time, and stops
				// on the first frame a completion event arrives.
				for (int frame = 0; frame < 30 * 600 && Completions == completionsBefore; frame++)
				{
					Timer.Advance(1.0 / 30.0);
				}
				// Fails if the cap ran out with no completion.
				Assert.Equal(completionsBefore + 1, Completions);
				return Timer.Now.Tick;
			}
		}

		[Fact]
		public void AutobattleWinsEveryBattleOfTheDungeon()
		{
			var first = new TestBattleConfig { BattleIndex = 0 };
			first.Players.Add(Hero(Sword, 0f));
			first.Monsters.Add(Monster(Goblin, 501, 6f));
			var second = new TestBattleConfig { BattleIndex = 1 };
			second.Players.Add(Hero(Sword, 0f));
			second.Monsters.Add(Monster(Goblin, 502, 6f));
			second.Monsters.Add(Monster(Goblin, 503, 8f));
			var dungeon = new Dungeon(new List<IBattleConfig> { first, second });

			List<IBattleCharacter> characters = dungeon.LoadBattle();
			Assert.Equal(2, characters.Count);
			IBattleCharacter knight = dungeon.Model.PlayerCharacters.Single();
			// 200 is the sword's health_stat and 60 is the goblin's health row.
			Assert.Equal(200, knight.CurrentHealth);
			Assert.Equal(60, dungeon.Model.NonPlayerCharacters.Single().CurrentHealth);

			// This is the only user action of the whole dungeon; the final Assert.Single on the
			// recorded actions shows autobattle carried on into the second battle without another
			// one.
			dungeon.Proxy.EnqueueUserAction(UserActionCommandModel.SelectAutoBattle());
			dungeon.PlayUntilComplete();
			Assert.True(dungeon.Model.IsVictory);
			Assert.False(dungeon.Model.IsDefeat);
			Assert.True(dungeon.Model.IsAutobattling);
			Assert.Equal(60, dungeon.Model.MonsterDamage);
			Assert.True(knight.CurrentHealth < 200 && knight.CurrentHealth > 0);
			Assert.True(dungeon.Runner.CurrentBattleRunnerInfo.complete);
			// The runner's index stays 0 after the battle ends and moves to 1 only when the next
			// LoadBattle runs.
			Assert.Equal(0, dungeon.Runner.CurrentBattleIndex);

			// The next battle of the dungeon: fresh characters, autobattle carries on.
			dungeon.LoadBattle();
			Assert.Equal(1, dungeon.Runner.CurrentBattleIndex);
			Assert.Equal(2, dungeon.Model.NonPlayerCharacters.Count);
			dungeon.PlayUntilComplete();
			Assert.True(dungeon.Model.IsVictory);
			// Two goblins of 60 each, so the total counts this battle's monsters only and does not
			// add the first battle's 60.
			Assert.Equal(120, dungeon.Model.MonsterDamage);
			// Died belongs to the Dungeon and collects across both battles: one goblin from the
			// first and two from the second, while the knight survives.
			Assert.Equal(3, dungeon.Died.Count);
			Assert.All(dungeon.Model.NonPlayerCharacters, x => Assert.True(x.IsDead));

			string result = dungeon.Runner.GetDungeonResult();
			Assert.Contains("\"victory\":true", result);
			Assert.Single(dungeon.Runner.DungeonUserInput.Actions);
		}

		[Fact]
		public void HeroLedByThePlayerLosesToAStrongerMonster()
		{
			var config = new TestBattleConfig();
			// A stick (1 attack, 50 health) against the 5000-health ogre, so the knight is
			// expected to fall.
			config.Players.Add(Hero(Stick, 0f));
			config.Monsters.Add(Monster(Ogre, 601, 5f));
			var dungeon = new Dungeon(new List<IBattleConfig> { config });
			dungeon.LoadBattle();
			IBattleCharacter knight = dungeon.Model.PlayerCharacters.Single();
			IBattleCharacter ogre = dungeon.Model.NonPlayerCharacters.Single();

			// The player picks the knight as leader and sets the ogre as its target.
			dungeon.Proxy.EnqueueUserAction(UserActionCommandModel.SelectHero(knight.BattleCharacterID));
			// Both actions are queued before PlayUntilComplete starts the battle.
			dungeon.Proxy.EnqueueUserAction(UserActionCommandModel.SelectAutoAttackTarget(ogre.BattleCharacterID));
			int ticks = dungeon.PlayUntilComplete();

			Assert.True(dungeon.Model.IsDefeat);
			Assert.False(dungeon.Model.IsVictory);
			Assert.True(knight.IsDead);
			Assert.True(knight.IsLastDeadCharacter);
			Assert.Equal(0, knight.CurrentHealth);
			Assert.False(ogre.IsDead);
			Assert.True(dungeon.Model.MonsterDamage > 0);
			// With one hero, all damage dealt to monsters is the knight's, so the two totals
			// match.
			Assert.Equal(dungeon.Model.MonsterDamage, knight.DamageGiven);
			Assert.Same(knight, dungeon.Died.Single());
			// Entry 0 is keyed by hero type id as a string; a positive value follows from the
			// player having selected the knight.
			Assert.True(dungeon.Runner.GetHeroesControlled()[0][Knight.ToString()] > 0);

			// The same dungeon and orders give the same battle.
			var again = new Dungeon(new List<IBattleConfig> { config });
			again.LoadBattle();
			// Reuses the first run's character ids, so the test relies on LoadBattle assigning ids
			// the same way on each run.
			again.Proxy.EnqueueUserAction(UserActionCommandModel.SelectHero(knight.BattleCharacterID));
			again.Proxy.EnqueueUserAction(UserActionCommandModel.SelectAutoAttackTarget(ogre.BattleCharacterID));
			Assert.Equal(ticks, again.PlayUntilComplete());
			Assert.Equal(dungeon.Model.MonsterDamage, again.Model.MonsterDamage);
		}
	
		[Fact]
		public void UnfinishedDungeonIsResumedAfterARestart()
		{
			// Clears any save left by an earlier test so this Dungeon starts at battle 0; the test
			// clears it again at the end.
			PersistentDungeonData.Instance.Clear();
			var first = new TestBattleConfig { BattleIndex = 0 };
			first.Players.Add(Hero(Sword, 0f));
			first.Monsters.Add(Monster(Goblin, 701, 6f));
			var second = new TestBattleConfig { BattleIndex = 1 };
			second.Players.Add(Hero(Sword, 0f));
			second.Monsters.Add(Monster(Ogre, 702, 6f));
			var configs = new List<IBattleConfig> { first, second };

			// saved: true takes the Initialize branch with no DungeonUserInput and false as the
			// last argument.
			var dungeon = new Dungeon(configs, true);
			dungeon.LoadBattle();
			dungeon.PlayUntilComplete();
			Assert.True(dungeon.Model.IsVictory);
			dungeon.LoadBattle();
			IBattleCharacter knight = dungeon.Model.PlayerCharacters.Single();
			dungeon.Proxy.EnqueueUserAction(UserActionCommandModel.SelectHero(knight.BattleCharacterID));
			// 60 frames are 2 s of the second battle, enough for the ogre to lose some health but
			// not die.
			dungeon.PlayFrames(60);
			long ogreHealth = dungeon.Model.NonPlayerCharacters.Single().CurrentHealth;
			Assert.True(ogreHealth < 5000);
			// The battle is paused, then written out; the string given to Flush comes back as
			// ClientBundleVersion.
			dungeon.Proxy.PauseBattle();
			PersistentDungeonData.Instance.Flush("test-client");

			// The game restarts and reads the saved run back.
			PersistentDungeonData.Instance.Settings = new PersistentDungeon();
			Assert.True(PersistentDungeonData.Instance.LoadPersistentSettingsJson());
			PersistentDungeon saved = PersistentDungeonData.Instance.Settings;
			Assert.True(saved.Validate());
			Assert.Equal("test-client", saved.ClientBundleVersion);
			Assert.Equal(StaticDataVersion, saved.DataVersion);
			// 1 because the run had reached the second battle; PlayerLost is false since no battle
			// was lost.
			Assert.Equal(1, saved.MaxBattleIndex);
			Assert.False(saved.PlayerLost);

			// The second battle is replayed from its record up to where it was left.
			var resumed = new Dungeon(configs, true);
			// The runner is already at battle 1 right after construction and before LoadBattle, so
			// the saved run is picked up during Initialize.
			Assert.Equal(1, resumed.Runner.CurrentBattleIndex);
			resumed.LoadBattle();
			Assert.Equal(1, resumed.Runner.CurrentBattleIndex);
			resumed.PlayFrames(60);
			// Replaying the same 60 frames must give exactly the health seen before the restart,
			// and the knight's selection comes back from the record without being queued again.
			Assert.Equal(ogreHealth, resumed.Model.NonPlayerCharacters.Single().CurrentHealth);
			Assert.True(resumed.Model.PlayerCharacters.Single().IsSelected);
			Assert.Equal(dungeon.Runner.ValidationModel.DungeonUserInput.TickMax, resumed.Runner.ValidationModel.DungeonUserInput.TickMax);
			PersistentDungeonData.Instance.Clear();
		}
	}
}
