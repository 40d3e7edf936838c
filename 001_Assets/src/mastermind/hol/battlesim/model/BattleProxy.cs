using System;
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.config;

namespace mastermind.hol.battlesim.model
{
	/// <summary>
	/// What the game sees of the battle simulation: the calls that drive it and the events it
	/// reports.
	/// </summary>
	public interface IBattleProxy
	{
		event Action<LeveledEffect, float> OnEffectApplied;
		event Action<LeveledEffect, float> OnEffectStarted;
		event Action<LeveledEffect> OnEffectMissedOrResisted;
		event Action<IBattleCharacter> OnCharacterDied;
		bool IsBattleActive { get; }
		void StartBattle();
		void StopBattle();
		void PauseBattle();
		void UnpauseBattle();
	}

	/// <summary>
	/// The one way into the battle simulation: sets up the dungeon run, loads each battle, starts,
	/// pauses and stops the clock, takes the player's orders and passes the simulation's events
	/// on. Hooks (the ...Immediate events, OnGroundTapped) let a tutorial accept or refuse taps.
	/// </summary>
	public class BattleProxy : IBattleProxy
	{
		public static BattleProxy Instance;

		private BattleModel _battleModel;
		private IBattleTimer _battleTimer;
		private bool _battleStarted;
		private bool _paused;

		/// <summary>
		/// The runner of the battle scene this proxy belongs to.
		/// </summary>
		public BattleRunner Runner { get; set; }

		public event Action OnBattleStarted;
		public event Action OnBattleCompleted;
		public event Action OnBattlePaused;
		public event Action OnBattleUnpaused;
		public event Action<IBattleCharacter> OnLeaderSelected;
		public event Action OnAutobattleSelected;
		public event Action<List<UserActionCommandModel>, int, int> OnUserActionDequeued;
		public event Action<UserInputCommandModel, int, int> OnUserInputDequeued;
		public event Func<IBattleCharacter, bool> OnCharacterSelectedImmediate;
		public event Func<MMVector3, IBattleCharacter, bool> OnGroundTapped;
		public event Action<Action<List<IBattleCharacter>, bool>> OnLoadBattleConfigImmediate;
		public event Action<List<IStaticVisualFx>> OnVisualFxStarted;
		public event Action<LeveledEffect, float> OnEffectApplied;
		public event Action<LeveledEffect, float> OnEffectStarted;
		public event Action<LeveledEffect> OnEffectMissedOrResisted;
		public event Action<IBattleCharacter> OnCharacterDied;

		/// <summary>
		/// A battle has started and not yet completed or been stopped (it may be paused).
		/// </summary>
		public bool IsBattleActive
		{
			get { return _battleStarted; }
		}

		/// <summary>
		/// Sets up a dungeon run of battleConfigs. With input (a tutorial's fixed run) nothing is
		/// saved; without, a saved run of the same entry is resumed or a new one recorded.
		/// </summary>
		public void Initialize(IBattleModel battleModel, IBattleTimer battleTimer, List<IBattleConfig> battleConfigs, int timeEntered, DungeonUserInput input, bool isTutorial)
		{
			if (_battleModel != null)
			{
				_battleModel.CharacterDied -= RelayCharacterDied;
				_battleModel.CharacterSummoned -= AddSummonedCharacter;
				_battleModel.EffectApplied -= RelayEffectApplied;
				_battleModel.EffectStarted -= RelayEffectStarted;
				_battleModel.EffectMissedOrResisted -= RelayEffectMissed;
			}
			_battleModel = (BattleModel)battleModel;
			_battleTimer = battleTimer;
			_battleModel.CharacterDied += RelayCharacterDied;
			_battleModel.CharacterSummoned += AddSummonedCharacter;
			_battleModel.EffectApplied += RelayEffectApplied;
			_battleModel.EffectStarted += RelayEffectStarted;
			_battleModel.EffectMissedOrResisted += RelayEffectMissed;
			if (Runner == null)
			{
				Runner = new BattleRunner();
			}
			Runner.Initialize(this, battleModel, battleTimer, battleConfigs, timeEntered, input, !isTutorial);
			_battleStarted = false;
			_paused = false;
		}

		/// <summary>
		/// Builds the next battle's characters and figures; the callback gets them and whether all
		/// loaded.
		/// </summary>
		public void LoadBattleConfig(Action<List<IBattleCharacter>, bool> callback)
		{
			if (OnLoadBattleConfigImmediate != null)
			{
				OnLoadBattleConfigImmediate(callback);
			}
			_battleStarted = false;
			_paused = false;
			Runner.LoadBattle(callback);
		}

		public void StartBattle()
		{
			if (_battleStarted && !_paused)
			{
				return;
			}
			_battleStarted = true;
			_paused = false;
			_battleTimer.StartTimer();
			if (OnBattleStarted != null)
			{
				OnBattleStarted();
			}
		}

		public void StopBattle()
		{
			_battleStarted = false;
			_paused = false;
			if (_battleTimer != null)
			{
				_battleTimer.StopTimer();
			}
		}

		public void PauseBattle()
		{
			if (!_battleStarted || _paused)
			{
				return;
			}
			_paused = true;
			_battleTimer.StopTimer();
			if (OnBattlePaused != null)
			{
				OnBattlePaused();
			}
		}

		public void UnpauseBattle()
		{
			if (!_battleStarted || !_paused)
			{
				return;
			}
			_paused = false;
			_battleTimer.StartTimer();
			if (OnBattleUnpaused != null)
			{
				OnBattleUnpaused();
			}
		}

		/// <summary>
		/// The player paid to go on after losing: the heroes get up again.
		/// </summary>
		public void ContinueDungeon()
		{
			Runner.ContinueBattle();
		}

		/// <summary>
		/// The replay of a resumed run is over; the player takes over.
		/// </summary>
		public void ResumeDungeon()
		{
			Runner.EndReplay();
		}

		public void EnqueueUserAction(UserActionCommandModel command)
		{
			Runner.EnqueueUserAction(command);
		}

		public void EnqueueUserInput(UserInputCommandModel command)
		{
			Runner.EnqueueUserInput(command);
		}

		/// <summary>
		/// Whether a tap on character may count; a hook may refuse it, and any hook accepting it
		/// is enough.
		/// </summary>
		public bool CharacterSelected(IBattleCharacter character)
		{
			if (OnCharacterSelectedImmediate == null)
			{
				return true;
			}
			bool accepted = false;
			foreach (Func<IBattleCharacter, bool> hook in OnCharacterSelectedImmediate.GetInvocationList())
			{
				accepted |= hook(character);
			}
			return accepted;
		}

		public bool GroundTapped(MMVector3 position, IBattleCharacter character)
		{
			if (OnGroundTapped == null)
			{
				return true;
			}
			bool accepted = false;
			foreach (Func<MMVector3, IBattleCharacter, bool> hook in OnGroundTapped.GetInvocationList())
			{
				accepted |= hook(position, character);
			}
			return accepted;
		}

		public void VisualFxStarted(List<IStaticVisualFx> staticVisualFxList)
		{
			if (OnVisualFxStarted != null)
			{
				OnVisualFxStarted(staticVisualFxList);
			}
		}

		internal void UserActionDequeued(List<UserActionCommandModel> commands, int battleIndex, int tick)
		{
			if (OnUserActionDequeued != null)
			{
				OnUserActionDequeued(commands, battleIndex, tick);
			}
		}

		internal void UserInputDequeued(UserInputCommandModel command, int battleIndex, int tick)
		{
			if (OnUserInputDequeued != null)
			{
				OnUserInputDequeued(command, battleIndex, tick);
			}
		}

		internal void LeaderSelected(IBattleCharacter character)
		{
			if (OnLeaderSelected != null)
			{
				OnLeaderSelected(character);
			}
		}

		internal void AutobattleSelected()
		{
			if (OnAutobattleSelected != null)
			{
				OnAutobattleSelected();
			}
		}

		internal void BattleCompleted()
		{
			_battleStarted = false;
			_paused = false;
			if (OnBattleCompleted != null)
			{
				OnBattleCompleted();
			}
		}

		private void AddSummonedCharacter(IBattleCharacter character)
		{
			IBattleCharacterFactory factory = BattleCharacterProvider.Instance.Factory;
			factory.LoadAnimationData(character, loaded => factory.CreateGameObjectAndAddToScene(loaded, (created, success) => { }));
		}

		private void RelayCharacterDied(IBattleCharacter character)
		{
			if (OnCharacterDied != null)
			{
				OnCharacterDied(character);
			}
		}

		private void RelayEffectApplied(LeveledEffect effect, float amount)
		{
			if (OnEffectApplied != null)
			{
				OnEffectApplied(effect, amount);
			}
		}

		private void RelayEffectStarted(LeveledEffect effect, float amount)
		{
			if (OnEffectStarted != null)
			{
				OnEffectStarted(effect, amount);
			}
		}

		private void RelayEffectMissed(LeveledEffect effect)
		{
			if (OnEffectMissedOrResisted != null)
			{
				OnEffectMissedOrResisted(effect);
			}
		}
	}
}
