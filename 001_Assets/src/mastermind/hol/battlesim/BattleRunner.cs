using System;
using System.Collections.Generic;
using System.Linq;
using mastermind.hol.battlesim.model;
using mastermind.hol.gamedata.models.config;
using mastermind.hol.gamedata.models.hero;
using Newtonsoft.Json;

namespace mastermind.hol.battlesim
{
	/// <summary>
	/// Runs a dungeon: its battles one after another on the battle clock, the player's queued
	/// orders applied on the next step and recorded with the step they acted on, and what the
	/// server is told at the end (heroes led, defenders, damage, the result).
	/// </summary>
	public class BattleRunner
	{
		private BattleModel _battleModel;
		private BattleProxy _proxy;
		private bool _persist;
		private int _replayBattleIndex = -1;
		private int _replayTicks;
		private readonly Queue<UserActionCommandModel> _pendingActions = new Queue<UserActionCommandModel>();
		private readonly Queue<UserInputCommandModel> _pendingInputs = new Queue<UserInputCommandModel>();
		private readonly List<Dictionary<string, int>> _heroesControlled = new List<Dictionary<string, int>>();
		private readonly List<BattleResult> _results = new List<BattleResult>();

		/// <summary>
		/// Progress of the battle being fought.
		/// </summary>
		public class BattleRunnerInfo
		{
			public bool complete;
		}

		/// <summary>
		/// What has actually been simulated in this session; compared with DungeonUserInput while
		/// a resumed run is replayed.
		/// </summary>
		public class BattleValidationModel
		{
			public BattleValidationModel()
			{
				DungeonUserInput = new DungeonUserInput();
			}

			public DungeonUserInput DungeonUserInput { get; set; }
		}

		private class BattleResult
		{
			[JsonProperty("battle_index")] public int BattleIndex;
			[JsonProperty("ticks")] public int Ticks;
			[JsonProperty("victory")] public bool Victory;
			[JsonProperty("monster_damage")] public long MonsterDamage;
			[JsonProperty("hero_health")] public Dictionary<string, long> HeroHealth;
		}

		public BattleRunner()
		{
			BattleConfigs = new List<IBattleConfig>();
			CurrentBattleRunnerInfo = new BattleRunnerInfo();
			ValidationModel = new BattleValidationModel();
			DungeonUserInput = new DungeonUserInput();
			// The first runner made after a battle context sets up its proxy is that battle's.
			if (BattleProxy.Instance != null && BattleProxy.Instance.Runner == null)
			{
				BattleProxy.Instance.Runner = this;
			}
		}

		public List<IBattleConfig> BattleConfigs { get; private set; }

		public int CurrentBattleIndex { get; private set; }

		public int NumBattles
		{
			get { return BattleConfigs.Count; }
		}

		public IBattleConfig CurrentBattleConfig
		{
			get { return CurrentBattleIndex >= 0 && CurrentBattleIndex < BattleConfigs.Count ? BattleConfigs[CurrentBattleIndex] : null; }
		}

		public IBattleModel BattleModel
		{
			get { return _battleModel; }
		}

		public IBattleTimer BattleTimer { get; private set; }

		public int TimeEntered { get; private set; }

		/// <summary>
		/// The run's record: replayed from where a resumed run left off, and added to as the
		/// player plays.
		/// </summary>
		public DungeonUserInput DungeonUserInput { get; private set; }

		public BattleValidationModel ValidationModel { get; private set; }

		public BattleRunnerInfo CurrentBattleRunnerInfo { get; private set; }

		/// <summary>
		/// Sets up a dungeon run. Without input a run saved for the same dungeon entry is resumed
		/// from its last battle, else a new record is started; persist keeps the record on disk.
		/// </summary>
		public void Initialize(BattleProxy proxy, IBattleModel battleModel, IBattleTimer battleTimer, List<IBattleConfig> battleConfigs, int timeEntered, DungeonUserInput input, bool persist)
		{
			Dispose();
			_proxy = proxy;
			_battleModel = (BattleModel)battleModel;
			_battleModel.Reset();
			_battleModel.IsAutobattling = false;
			BattleTimer = battleTimer;
			BattleTimer.StopTimer();
			BattleTimer.Reset();
			BattleTimer.TotalTicks = 0;
			BattleTimer.OnStep += Step;
			BattleConfigs = battleConfigs ?? new List<IBattleConfig>();
			TimeEntered = timeEntered;
			_persist = persist;
			_heroesControlled.Clear();
			_results.Clear();
			_pendingActions.Clear();
			_pendingInputs.Clear();
			CurrentBattleIndex = 0;
			CurrentBattleRunnerInfo = new BattleRunnerInfo();
			ValidationModel = new BattleValidationModel();
			_replayBattleIndex = -1;
			_replayTicks = 0;

			PersistentDungeon saved = PersistentDungeonData.Instance.Settings;
			if (input == null && persist && saved != null && saved.Validate() && saved.TimeEntered == timeEntered && saved.MaxBattleIndex < BattleConfigs.Count)
			{
				DungeonUserInput = saved.DungeonUserInput;
				CurrentBattleIndex = saved.MaxBattleIndex;
				List<int> record = DungeonUserInput.BattleTimerRecord ?? new List<int>();
				_replayBattleIndex = CurrentBattleIndex;
				_replayTicks = CurrentBattleIndex < record.Count ? record[CurrentBattleIndex] : 0;
				for (int i = 0; i < CurrentBattleIndex && i < record.Count; i++)
				{
					ValidationModel.DungeonUserInput.RecordTick(i, record[i]);
				}
				BattleTimer.TotalTicks = ValidationModel.DungeonUserInput.TickMax;
			}
			else
			{
				DungeonUserInput = input ?? new DungeonUserInput { Seed = timeEntered };
			}
			ValidationModel.DungeonUserInput.Seed = DungeonUserInput.Seed;
			SaveProgress();
		}

		/// <summary>
		/// Builds the characters of the battle to fight next (the following one after a won
		/// battle) and hands them to the model.
		/// </summary>
		public void LoadBattle(Action<List<IBattleCharacter>, bool> callback)
		{
			if (CurrentBattleRunnerInfo.complete && _battleModel.IsVictory && CurrentBattleIndex < NumBattles - 1)
			{
				CurrentBattleIndex++;
			}
			IBattleConfig config = CurrentBattleConfig;
			if (config == null)
			{
				callback(new List<IBattleCharacter>(), false);
				return;
			}
			CurrentBattleRunnerInfo = new BattleRunnerInfo();
			BattleTimer.StopTimer();
			BattleTimer.Reset();
			while (_heroesControlled.Count <= CurrentBattleIndex)
			{
				_heroesControlled.Add(new Dictionary<string, int>());
			}

			IBattleCharacterFactory factory = BattleCharacterProvider.Instance.Factory;
			// The last battle's heroes kept their figures (only enemies and summons give theirs
			// back when they die); they go back to the factory now, for this battle's heroes.
			foreach (IBattleCharacter hero in _battleModel.PlayerCharacters.Where(x => x.SummonedBy.IsEmpty()))
			{
				factory.ReleaseCharacterGameObject(hero);
			}
			List<BattleHeroConfig> configs = config.GetPlayerHeroConfigs().Concat(config.GetNonPlayerHeroConfigs()).ToList();
			var characters = configs.Select(x => factory.CharacterWithConfig(x)).ToList();
			_battleModel.Setup(config, characters);
			SaveProgress();
			if (_persist)
			{
				FlushProgress();
			}

			int pending = characters.Count;
			bool allLoaded = true;
			if (pending == 0)
			{
				callback(characters, true);
				return;
			}
			foreach (IBattleCharacter character in characters)
			{
				factory.LoadAnimationData(character, loaded =>
				{
					factory.CreateGameObjectAndAddToScene(loaded, (created, success) =>
					{
						allLoaded = allLoaded && success;
						if (--pending == 0)
						{
							callback(characters, allLoaded);
						}
					});
				});
			}
		}

		/// <summary>
		/// Brings the heroes back for another go at the battle they lost.
		/// </summary>
		public void ContinueBattle()
		{
			_battleModel.RevivePlayers();
			CurrentBattleRunnerInfo = new BattleRunnerInfo();
			SaveProgress();
		}

		/// <summary>
		/// Ends the replay of a resumed run; from here on the player's own orders count.
		/// </summary>
		public void EndReplay()
		{
			_replayBattleIndex = -1;
			_replayTicks = 0;
			BattleTimer.TickMax = int.MaxValue;
		}

		public void EnqueueUserAction(UserActionCommandModel command)
		{
			_pendingActions.Enqueue(command);
		}

		public void EnqueueUserInput(UserInputCommandModel command)
		{
			_pendingInputs.Enqueue(command);
		}

		private bool IsReplaying(int tick)
		{
			return _replayBattleIndex == CurrentBattleIndex && tick <= _replayTicks;
		}

		/// <summary>
		/// One step of the current battle: orders first (recorded ones while replaying, else the
		/// queued ones, which are recorded), then the simulation.
		/// </summary>
		private void Step(double now, double deltaSeconds)
		{
			if (_battleModel == null || CurrentBattleRunnerInfo.complete)
			{
				return;
			}
			if (_battleModel.IsComplete)
			{
				CompleteBattle();
				return;
			}
			int tick = BattleTimer.Now.Tick;
			List<UserActionCommandModel> actions;
			List<UserInputCommandModel> inputs;
			if (IsReplaying(tick))
			{
				actions = DungeonUserInput.ActionsAt(CurrentBattleIndex, tick);
				inputs = DungeonUserInput.InputsAt(CurrentBattleIndex, tick);
				_pendingActions.Clear();
				_pendingInputs.Clear();
			}
			else
			{
				actions = _pendingActions.ToList();
				inputs = _pendingInputs.ToList();
				_pendingActions.Clear();
				_pendingInputs.Clear();
				foreach (UserActionCommandModel action in actions)
				{
					DungeonUserInput.Actions.Add(new RecordedUserAction { BattleIndex = CurrentBattleIndex, Tick = tick, Command = action });
				}
				foreach (UserInputCommandModel input in inputs)
				{
					DungeonUserInput.Inputs.Add(new RecordedUserInput { BattleIndex = CurrentBattleIndex, Tick = tick, Command = input });
				}
			}

			if (actions.Count > 0)
			{
				foreach (UserActionCommandModel action in actions)
				{
					ApplyUserAction(action);
				}
				_proxy.UserActionDequeued(actions, CurrentBattleIndex, tick);
			}
			foreach (UserInputCommandModel input in inputs)
			{
				if (input.Type == UserInputCommandType.Move)
				{
					_battleModel.OrderMove(input.Position);
				}
				else
				{
					_battleModel.OrderSkill(input);
				}
				_proxy.UserInputDequeued(input, CurrentBattleIndex, tick);
			}

			_battleModel.Step(now, deltaSeconds);

			IBattleCharacter leader = _battleModel.SelectedPlayerCharacter;
			if (leader != null && !_battleModel.IsAutobattling && leader.BattleHeroConfig != null)
			{
				Dictionary<string, int> controlled = _heroesControlled[CurrentBattleIndex];
				string key = leader.BattleHeroConfig.TypeId.ToString();
				int ticks;
				controlled.TryGetValue(key, out ticks);
				controlled[key] = ticks + 1;
			}

			if (!IsReplaying(tick))
			{
				DungeonUserInput.RecordTick(CurrentBattleIndex, tick);
			}
			ValidationModel.DungeonUserInput.RecordTick(CurrentBattleIndex, tick);
			SaveProgress();

			if (_battleModel.IsComplete)
			{
				CompleteBattle();
			}
		}

		private void ApplyUserAction(UserActionCommandModel action)
		{
			switch (action.Type)
			{
				case UserActionCommandType.SelectHero:
				{
					IBattleCharacter hero = _battleModel.CharacterById(action.BattleCharacterId);
					if (hero != null && !hero.IsDead)
					{
						_battleModel.SelectHero(hero);
						_proxy.LeaderSelected(hero);
					}
					break;
				}
				case UserActionCommandType.SelectAutoAttackTarget:
					_battleModel.SelectAutoAttackTarget(_battleModel.CharacterById(action.BattleCharacterId));
					break;
				case UserActionCommandType.SelectAutoBattle:
					if (!_battleModel.IsAutobattling)
					{
						_battleModel.IsAutobattling = true;
						_proxy.AutobattleSelected();
					}
					break;
			}
		}

		private void CompleteBattle()
		{
			CurrentBattleRunnerInfo.complete = true;
			BattleTimer.StopTimer();
			_results.RemoveAll(x => x.BattleIndex == CurrentBattleIndex);
			_results.Add(new BattleResult
			{
				BattleIndex = CurrentBattleIndex,
				Ticks = BattleTimer.Now.Tick,
				Victory = _battleModel.IsVictory,
				MonsterDamage = _battleModel.MonsterDamage,
				HeroHealth = _battleModel.PlayerCharacters.Where(x => x.BattleHeroConfig != null)
					.GroupBy(x => x.BattleHeroConfig.TypeId.ToString())
					.ToDictionary(x => x.Key, x => x.Sum(c => c.CurrentHealth))
			});
			SaveProgress();
			if (_persist)
			{
				FlushProgress();
			}
			_proxy.BattleCompleted();
		}

		/// <summary>
		/// Writes the run to disk under the client version it was last saved with; the game saves
		/// it with the current client version when it is paused or closed.
		/// </summary>
		private void FlushProgress()
		{
			PersistentDungeonData.Instance.Flush(PersistentDungeonData.Instance.Settings.ClientBundleVersion);
		}

		private void SaveProgress()
		{
			if (!_persist)
			{
				return;
			}
			PersistentDungeon saved = PersistentDungeonData.Instance.Settings;
			saved.TimeEntered = TimeEntered;
			saved.MaxBattleIndex = CurrentBattleIndex;
			saved.PlayerLost = _battleModel != null && _battleModel.IsDefeat;
			saved.DungeonUserInput = DungeonUserInput;
		}

		/// <summary>
		/// Steps the player led each hero in each battle, by hero static id.
		/// </summary>
		public List<Dictionary<string, int>> GetHeroesControlled()
		{
			return _heroesControlled.Select(x => new Dictionary<string, int>(x)).ToList();
		}

		/// <summary>
		/// The other player's heroes fought in this battle, with their gear.
		/// </summary>
		public List<DefenderHero> GetDefenderHeroes()
		{
			if (_battleModel == null)
			{
				return new List<DefenderHero>();
			}
			return _battleModel.NonPlayerCharacters
				.Where(x => x.BattleHeroConfig != null && x.BattleHeroConfig.Type == BattleHeroType.Hero && x.SummonedBy.IsEmpty())
				.Select(x => new DefenderHero
				{
					StaticId = x.BattleHeroConfig.TypeId,
					EquipmentIds = x.BattleHeroConfig.Equipment != null ? x.BattleHeroConfig.Equipment.Select(e => e.UniqueId).ToList() : new List<int>()
				})
				.ToList();
		}

		/// <summary>
		/// Damage done to the other player's heroes in this battle.
		/// </summary>
		public long GetPvpDamage()
		{
			if (_battleModel == null)
			{
				return 0;
			}
			return _battleModel.NonPlayerCharacters
				.Where(x => x.BattleHeroConfig != null && x.BattleHeroConfig.Type == BattleHeroType.Hero)
				.Sum(x => Math.Max(0, x.StartingHealth - x.CurrentHealth));
		}

		/// <summary>
		/// The run as JSON for the server: each battle's outcome, and the seed and record it was
		/// played with, so the server can replay it.
		/// </summary>
		public string GetDungeonResult()
		{
			var result = new Dictionary<string, object>
			{
				{ "time_entered", TimeEntered },
				{ "victory", _battleModel != null && _battleModel.IsVictory && CurrentBattleIndex == NumBattles - 1 },
				{ "battles", _results.OrderBy(x => x.BattleIndex).ToList() },
				{ "seed", DungeonUserInput.Seed },
				{ "input", DungeonUserInput }
			};
			return JsonConvert.SerializeObject(result);
		}

		public void Dispose()
		{
			if (BattleTimer != null)
			{
				BattleTimer.OnStep -= Step;
				BattleTimer.StopTimer();
			}
		}
	}
}
