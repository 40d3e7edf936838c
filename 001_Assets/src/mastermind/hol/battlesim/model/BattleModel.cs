/*
 * Runs a battle as a stepped loop. Setup resets the model, numbers the characters and starts
 * spawning the later-wave monsters; the caller then drives Step with the battle clock. Each Step
 * updates every character, lets each living one act, then advances the effect and visual commands
 * and drops the finished ones. A finished cast leads to Execute, which passes each affected
 * character to Land, either at once or from a projectile callback; Land calls Hit, Hit may call
 * Die, and Hit, Die or the time limit may call Complete. Player input only records pending orders,
 * which Act carries out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using mastermind.core.util;
using mastermind.hol.battlesim.commands;
using mastermind.hol.battlesim.commands.effects;
using mastermind.hol.battlesim.commands.visualfx;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.config;
using mastermind.hol.gamedata.models.dungeon;

namespace mastermind.hol.battlesim.model
{
	/// <summary>
	/// The battle simulation. Each Step every living character either finishes its cast, follows
	/// its leader's orders or acts on its own: use a ready activatable skill on a fitting target,
	/// otherwise walk to its auto-attack target and hit it. Characters act in id order and
	/// nothing is random, so the same inputs always give the same battle. The battle is won when
	/// every enemy is dead or the damage cap is reached, and lost when every hero is dead or the
	/// time limit runs out.
	/// </summary>
	public class BattleModel : IBattleModel
	{
		/// <summary>
		/// Split by IsPlayer in AddCharacter. Enemies and Allies return these lists themselves,
		/// dead characters included, so callers must filter on IsDead.
		/// </summary>
		private readonly List<IBattleCharacter> _playerCharacters = new List<IBattleCharacter>();
		private readonly List<IBattleCharacter> _nonPlayerCharacters = new List<IBattleCharacter>();
		/// <summary>
		/// OrderSkill looks characters up here by id. Ids start at 1, so an id of 0 or below never
		/// matches.
		/// </summary>
		private readonly Dictionary<int, IBattleCharacter> _charactersById = new Dictionary<int, IBattleCharacter>();
		/// <summary>
		/// Holds at most one order per character, and a new order replaces the old one. The entry
		/// is removed when the order ends, when the hero is deselected or dies, or when the leader
		/// is given an auto-attack target.
		/// </summary>
		private readonly Dictionary<IBattleCharacter, PendingOrder> _orders = new Dictionary<IBattleCharacter, PendingOrder>();
		/// <summary>
		/// Step walks a copy of each list, so a command added while others are updating is not
		/// visited in that pass; finished commands are removed after each pass.
		/// </summary>
		private readonly List<IEffectCommand> _effectCommands = new List<IEffectCommand>();
		private readonly List<IVisualFxCommand> _visualFxCommands = new List<IVisualFxCommand>();
		private int _nextCharacterId = 1;
		/// <summary>
		/// The battle time of the current Step. Projectiles, visuals and affixes started from
		/// callbacks that get no time of their own use it.
		/// </summary>
		private double _now;

		/// <summary>
		/// An order from the player to the leader: walk to a point, or use a skill on a target
		/// once in range.
		/// </summary>
		private class PendingOrder
		{
			/// <summary>
			/// When MoveTo has a value the order is a walk, and Skill and Target are ignored;
			/// otherwise OrderSkill has set both.
			/// </summary>
			public MMVector3? MoveTo;
			public BattleSkill Skill;
			public ICommandTarget Target;
		}

		public int ArenaWidth { get; set; }
		public int ArenaHeight { get; set; }

		public List<IBattleCharacter> PlayerCharacters
		{
			get { return _playerCharacters; }
		}

		public List<IBattleCharacter> NonPlayerCharacters
		{
			get { return _nonPlayerCharacters; }
		}

		public IBattleCharacter SelectedPlayerCharacter
		{
			// SelectHero keeps at most one hero selected. Null means there is no leader, and the
			// order methods then do nothing.
			get { return _playerCharacters.FirstOrDefault(x => x.IsSelected); }
		}

		public bool IsVictory { get; private set; }
		public bool IsDefeat { get; private set; }
		public bool IsAutobattling { get; set; }
		public long MonsterDamage { get; private set; }
		public long DamageCap { get; private set; }
		public float TimeLimit { get; private set; }

		public bool IsComplete
		{
			get { return IsVictory || IsDefeat; }
		}

		public event Action<IBattleCharacter> CharacterDied;
		public event Action<IBattleCharacter> CharacterSummoned;
		public event Action<LeveledEffect, float> EffectStarted;
		public event Action<LeveledEffect, float> EffectApplied;
		public event Action<LeveledEffect> EffectMissedOrResisted;
		public event Action Completed;

		public IEnumerable<IBattleCharacter> Enemies(IBattleCharacter character)
		{
			return character.IsPlayer ? _nonPlayerCharacters : _playerCharacters;
		}

		public IEnumerable<IBattleCharacter> Allies(IBattleCharacter character)
		{
			return character.IsPlayer ? _playerCharacters : _nonPlayerCharacters;
		}

		public IBattleCharacter CharacterById(int battleCharacterId)
		{
			IBattleCharacter character;
			return _charactersById.TryGetValue(battleCharacterId, out character) ? character : null;
		}

		private IEnumerable<IBattleCharacter> AllCharacters
		{
			// Builds a fresh id-sorted sequence on each read. This fixes the order in which Step,
			// Die, Complete and All-type skills visit characters.
			get { return _playerCharacters.Concat(_nonPlayerCharacters).OrderBy(x => x.BattleCharacterID); }
		}

		/// <summary>
		/// Clears everything but the autobattle choice, which lasts the whole dungeon.
		/// </summary>
		public void Reset()
		{
			// Every running command is stopped before the lists are cleared, since after Clear the
			// model holds no reference to it.
			foreach (IVisualFxCommand command in _visualFxCommands)
			{
				command.Stop();
			}
			foreach (IEffectCommand command in _effectCommands)
			{
				command.Stop();
			}
			_visualFxCommands.Clear();
			_effectCommands.Clear();
			_playerCharacters.Clear();
			_nonPlayerCharacters.Clear();
			_charactersById.Clear();
			_orders.Clear();
			// Ids restart at 1 for every battle, so an id is unique only within one battle.
			_nextCharacterId = 1;
			_now = 0;
			IsVictory = false;
			IsDefeat = false;
			MonsterDamage = 0;
			DamageCap = 0;
			TimeLimit = 0;
		}

		/// <summary>
		/// Starts a battle of config with the given characters (heroes first, then enemies).
		/// </summary>
		public void Setup(IBattleConfig config, IEnumerable<IBattleCharacter> characters)
		{
			// Reset runs first, so calling Setup again starts from empty lists and id 1.
			Reset();
			ArenaWidth = config.ArenaWidth;
			ArenaHeight = config.ArenaHeight;
			DamageCap = config.DamageCap;
			TimeLimit = config.TimeLimit;
			foreach (IBattleCharacter character in characters)
			{
				AddCharacter(character);
				// Only characters with a positive delay are told to start spawning. Step completes
				// them once the absolute battle time reaches that delay.
				if (SpawnDelaySeconds(character) > 0)
				{
					character.CharacterSpawnStart();
				}
			}
		}

		/// <summary>
		/// Monsters of a later wave of the battle (their category's spawn delay) join after it.
		/// </summary>
		private static double SpawnDelaySeconds(IBattleCharacter character)
		{
			// A missing config or category counts as no delay. For example, a MinSpawnDelaySeconds
			// of 10 keeps the monster spawning until the first Step with now >= 10.
			BattleHeroConfig config = character.BattleHeroConfig;
			return config != null && config.BattleCategory != null ? config.BattleCategory.MinSpawnDelaySeconds : 0;
		}

		private void AddCharacter(IBattleCharacter character)
		{
			// Uses post-increment, so the first character gets 1 and the next 2; any id the
			// character already had is overwritten.
			character.BattleCharacterID = _nextCharacterId++;
			_charactersById[character.BattleCharacterID] = character;
			(character.IsPlayer ? _playerCharacters : _nonPlayerCharacters).Add(character);
		}

		/// <summary>
		/// Brings the heroes back at full health after a lost battle the player pays to continue.
		/// </summary>
		public void RevivePlayers()
		{
			// Every hero, living or revived, gets full health, with HealthStat rounded up; for
			// example, 99.2 becomes 100.
			foreach (IBattleCharacter character in _playerCharacters)
			{
				if (character.IsDead)
				{
					character.Reanimate();
				}
				character.CurrentHealth = (long)Math.Ceiling(character.HealthStat());
			}
			// Only IsDefeat is cleared. IsVictory is already false after a defeat, so IsComplete
			// turns false and Step runs again.
			IsDefeat = false;
		}

		public void SelectHero(IBattleCharacter hero)
		{
			// Null, dead and enemy characters are ignored, and the current selection stays as it
			// is.
			if (hero == null || hero.IsDead || !hero.IsPlayer)
			{
				return;
			}
			foreach (IBattleCharacter character in _playerCharacters)
			{
				if (character != hero && character.IsSelected)
				{
					character.IsSelected = false;
					// A hero that loses the selection also loses its pending order.
					_orders.Remove(character);
				}
			}
			hero.IsSelected = true;
		}

		public void SelectAutoAttackTarget(IBattleCharacter target)
		{
			IBattleCharacter leader = SelectedPlayerCharacter;
			// Accepts only a living enemy of the leader. Dropping the order sends the leader back
			// to auto-attacking, and AttackTarget then picks this target unless a taunt overrides
			// it.
			if (leader != null && target != null && !target.IsDead && target.IsPlayer != leader.IsPlayer)
			{
				leader.AutoAttackTarget = target;
				_orders.Remove(leader);
			}
		}

		public void OrderMove(MMVector3 position)
		{
			IBattleCharacter leader = SelectedPlayerCharacter;
			// A taunted leader cannot be ordered to move, and any order it already has is kept.
			if (leader != null && leader.TauntedBy == null)
			{
				_orders[leader] = new PendingOrder { MoveTo = position };
			}
		}

		public void OrderSkill(UserInputCommandModel command)
		{
			// A CasterId that matches no character falls back to the leader. A matching id gives
			// the order to that character even if it is not selected.
			IBattleCharacter caster = CharacterById(command.CasterId) ?? SelectedPlayerCharacter;
			if (caster == null || caster.IsDead)
			{
				return;
			}
			// The skill is found by static id among the caster's skills. If it is missing, or its
			// class is not BattleSkill, the order is silently dropped.
			var skill = caster.BattleSkills.Find(x => x.Skill.StaticId == command.SkillId) as BattleSkill;
			if (skill == null)
			{
				return;
			}
			// A BattleCharacterId of 0 or less, or an id no longer known, aims the skill at the
			// ground position instead.
			IBattleCharacter targetCharacter = command.BattleCharacterId > 0 ? CharacterById(command.BattleCharacterId) : null;
			ICommandTarget target = targetCharacter != null ? (ICommandTarget)new CharacterCommandTarget(targetCharacter) : new CommandTarget(command.Position);
			_orders[caster] = new PendingOrder { Skill = skill, Target = target };
		}

		/// <summary>
		/// One step of the battle at battle time now.
		/// </summary>
		public void Step(double now, double deltaSeconds)
		{
			// After a win or loss Step does nothing until RevivePlayers clears IsDefeat.
			if (IsComplete)
			{
				return;
			}
			_now = now;
			// This snapshot is taken before anyone acts, so a monster summoned during this Step is
			// neither updated nor acts until the next one.
			List<IBattleCharacter> characters = AllCharacters.ToList();
			foreach (IBattleCharacter character in characters)
			{
				// Spawning is checked against absolute battle time, not against the time since the
				// character was added.
				if (character.IsSpawning && !character.IsDead && now >= SpawnDelaySeconds(character))
				{
					character.CharacterSpawnComplete();
				}
				character.Update(now, deltaSeconds);
			}
			// All characters update before any of them acts, and then they act in id order. IsDead
			// and IsComplete are read again for each character, so a death or a battle end caused
			// by a lower id is seen at once.
			foreach (IBattleCharacter character in characters)
			{
				if (!character.IsDead && !character.IsSpawning && !IsComplete)
				{
					// Act needs the BattleCharacter class for the cast, channel and movement state
					// that the interface does not expose.
					Act((BattleCharacter)character, now);
				}
			}
			// Effect commands run after every character has acted, so a projectile started in this
			// Step gets its first Update at the same now.
			foreach (IEffectCommand command in _effectCommands.ToList())
			{
				command.Update(now, deltaSeconds);
			}
			_effectCommands.RemoveAll(x => x.IsComplete);
			foreach (IVisualFxCommand command in _visualFxCommands.ToList())
			{
				command.Update(now, deltaSeconds);
			}
			_visualFxCommands.RemoveAll(x => x.IsComplete);
			// The time limit ends the battle once now >= TimeLimit, and only a positive TimeLimit
			// counts. It is a win only if a damage cap is set and reached (cap 5000 with 5200
			// dealt wins); otherwise it is a loss.
			if (!IsComplete && TimeLimit > 0 && now >= TimeLimit)
			{
				Complete(DamageCap > 0 && MonsterDamage >= DamageCap);
			}
		}

		private bool IsLedByPlayer(IBattleCharacter character)
		{
			// A player-led hero never fires activatable skills on its own; between orders it only
			// auto-attacks.
			return character.IsPlayer && character.IsSelected && !IsAutobattling;
		}

		private void Act(BattleCharacter character, double now)
		{
			IBattleCharacter self = character;
			// Stages are checked in this order: channel, cast in progress, pending order, own
			// skills, auto-attack. The first stage that applies ends the turn.
			if (character.ChannelingSkill != null)
			{
				// While channeling the character only waits for ChannelEndTime.
				if (now >= character.ChannelEndTime)
				{
					character.EndChannel();
				}
				return;
			}
			if (character.CastingSkill != null)
			{
				if (now >= character.CastEndTime)
				{
					// The skill and target are read before EndCast, so they are still at hand for
					// Execute.
					BattleSkill skill = character.CastingSkill;
					ICommandTarget target = character.CastingTarget;
					character.EndCast();
					Execute(skill, target);
					self.CharacterCastComplete(skill, now);
					// Execute can end the battle or kill the caster, so the channel begins only if
					// neither has happened.
					if (!IsComplete && !character.IsDead && skill.Skill.StaticSkill.ChannelingTimeSeconds > 0)
					{
						character.BeginChannel(skill, now);
					}
				}
				return;
			}

			PendingOrder order;
			if (_orders.TryGetValue(character, out order))
			{
				// A true result keeps the turn. False drops the order, and the same turn carries
				// on below.
				if (FollowOrder(character, order, now))
				{
					return;
				}
				_orders.Remove(character);
			}

			if (!IsLedByPlayer(character) && TryUseActivatableSkill(character, now))
			{
				return;
			}
			AutoAttack(character, now);
		}

		/// <summary>
		/// Carries on with the leader's order; false once it is done or can no longer be done.
		/// </summary>
		private bool FollowOrder(BattleCharacter character, PendingOrder order, double now)
		{
			if (order.MoveTo.HasValue)
			{
				// Arriving within 0.05 of the point ends a move order; until then the character is
				// sent toward the point again on every Step.
				if (MMVector3.Distance(character.Position, order.MoveTo.Value) < 0.05f)
				{
					return false;
				}
				character.MoveTo(order.MoveTo.Value);
				return true;
			}
			// A target that has died ends the order, unless the skill is meant for the dead.
			if (order.Target.Character != null && order.Target.Character.IsDead && !TargetsDead(order.Skill))
			{
				return false;
			}
			// Out of range, the skill is stored as PendingSkill and the caster walks toward the
			// target's current position, which is read again on each Step.
			if (!InRange(character, order.Skill, order.Target))
			{
				character.PendingSkill = order.Skill;
				character.MoveTo(order.Target.Position);
				return true;
			}
			if (!CanUse(order.Skill))
			{
				// The order waits only while the skill's own cooldown or the global cooldown is
				// running. If it is blocked only by being disabled or by its startup delay, the
				// order is dropped.
				return order.Skill.IsCooldownActive() || character.IsGlobalCooldownActive();
			}
			// Starting the cast completes the order, so it is removed; Act's casting branch then
			// finishes the cast.
			character.BeginCast(order.Skill, order.Target, now);
			return false;
		}

		private static bool CanUse(BattleSkill skill)
		{
			// All four checks must pass, and the global cooldown is read from the skill's own
			// Caster.
			return !skill.IsDisabled() && !skill.IsCooldownActive() && !skill.IsStartupDelayActive() && !skill.Caster.IsGlobalCooldownActive();
		}

		private static bool InRange(IBattleCharacter caster, BattleSkill skill, ICommandTarget target)
		{
			// A skill aimed at the caster itself is always in range.
			if (target.Character == caster)
			{
				return true;
			}
			// Range is measured edge to edge. For example, centres 6 apart with radii 1 and 0.5
			// give 4.5, which is in range for a 5-yard skill. A ground target adds only the
			// caster's radius.
			float edgeRadius = caster.Radius + (target.Character != null ? target.Character.Radius : 0f);
			return MMVector3.Distance(caster.Position, target.Position) - edgeRadius <= skill.RangeYards();
		}

		private static bool TargetsDead(BattleSkill skill)
		{
			SkillTarget targetType = skill.Skill.StaticSkill.TargetType;
			// Dead-target skills keep an order alive on a corpse, and they make AffectedCharacters
			// pick dead characters.
			return targetType == SkillTarget.DeadAlly || targetType == SkillTarget.DeadEnemy || targetType == SkillTarget.Corpse;
		}

		/// <summary>
		/// Skills aimed at the caster's own side heal; the rest hurt.
		/// </summary>
		private static bool IsHealing(BattleSkill skill)
		{
			switch (skill.Skill.StaticSkill.TargetType)
			{
				case SkillTarget.Self:
				case SkillTarget.Ally:
				case SkillTarget.AliveAlly:
				case SkillTarget.OtherAlly:
				case SkillTarget.DeadAlly:
				// Corpse counts as healing, so Hit adds its power and Land revives a dead
				// receiver.
				case SkillTarget.Corpse:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Uses the first ready activatable skill (lowest priority number first) that has a
		/// fitting target in range.
		/// </summary>
		private bool TryUseActivatableSkill(BattleCharacter character, double now)
		{
			// The auto-attack skill and passive skills are left out. OrderBy is stable, so skills
			// with equal priority keep their list order.
			IEnumerable<BattleSkill> skills = character.BattleSkills.Cast<BattleSkill>()
				.Where(x => !x.IsAutoAttack && x.Skill.StaticSkill.IsActivatable)
				.OrderBy(x => x.Priority);
			foreach (BattleSkill skill in skills)
			{
				if (!CanUse(skill))
				{
					continue;
				}
				ICommandTarget target = ChooseTarget(character, skill);
				// A skill with no fitting target in range is skipped. The character never walks
				// for it, so it fires only when the auto-attack walk brings the target close
				// enough.
				if (target != null && InRange(character, skill, target))
				{
					character.BeginCast(skill, target, now);
					return true;
				}
			}
			return false;
		}

		private ICommandTarget ChooseTarget(BattleCharacter character, BattleSkill skill)
		{
			switch (skill.Skill.StaticSkill.TargetType)
			{
				case SkillTarget.Self:
					return new CharacterCommandTarget(character);
				case SkillTarget.Ally:
				case SkillTarget.AliveAlly:
				case SkillTarget.OtherAlly:
				{
					// Heals go to the wounded ally with the lowest health fraction, with ties
					// broken by id; 40/100 (0.4) beats 300/600 (0.5). Allies at full health are
					// never picked, and OtherAlly leaves out the caster.
					IBattleCharacter ally = Allies(character)
						.Where(x => !x.IsDead && (skill.Skill.StaticSkill.TargetType != SkillTarget.OtherAlly || x != character))
						.Where(x => x.CurrentHealth < x.HealthStat() && skill.AcceptsTargetHealth(x))
						.OrderBy(x => x.CurrentHealth / (double)x.HealthStat()).ThenBy(x => x.BattleCharacterID)
						.FirstOrDefault();
					return ally != null ? new CharacterCommandTarget(ally) : null;
				}
				case SkillTarget.DeadAlly:
				case SkillTarget.Corpse:
				{
					// Revives take the dead ally with the lowest id, even if it is far away.
					IBattleCharacter corpse = Allies(character).Where(x => x.IsDead).OrderBy(x => x.BattleCharacterID).FirstOrDefault();
					return corpse != null ? new CharacterCommandTarget(corpse) : null;
				}
				case SkillTarget.DeadEnemy:
				{
					IBattleCharacter corpse = Enemies(character).Where(x => x.IsDead).OrderBy(x => x.BattleCharacterID).FirstOrDefault();
					return corpse != null ? new CharacterCommandTarget(corpse) : null;
				}
				case SkillTarget.Ground:
				{
					// Ground skills aim at the spot where the current attack target stands.
					IBattleCharacter enemy = AttackTarget(character);
					return enemy != null ? new CommandTarget(enemy.Position) : null;
				}
				default:
				{
					// Every other target type aims at the attack target, but only if the skill
					// accepts that target's health.
					IBattleCharacter enemy = AttackTarget(character);
					return enemy != null && skill.AcceptsTargetHealth(enemy) ? new CharacterCommandTarget(enemy) : null;
				}
			}
		}

		/// <summary>
		/// The character's chosen target while it lives, else the nearest living enemy (for
		/// monsters only one within aggro range of the monster's edge).
		/// </summary>
		private IBattleCharacter AttackTarget(IBattleCharacter character)
		{
			// A taunt overrides the chosen target. If the chosen target is dead, the search below
			// runs instead.
			IBattleCharacter current = character.TauntedBy ?? character.AutoAttackTarget;
			if (current != null && !current.IsDead)
			{
				return current;
			}
			IEnumerable<IBattleCharacter> candidates = Enemies(character).Where(x => !x.IsDead && !x.IsSpawning);
			if (!character.IsPlayer)
			{
				// Monsters only notice heroes whose edge lies within their aggro radius, while
				// heroes see every living enemy.
				candidates = candidates.Where(x => MMVector3.Distance(character.Position, x.Position) - character.Radius - x.Radius <= character.GetPlayerAggroRadiusYards());
			}
			// Picks the nearest enemy by centre distance, with ties broken by the lowest id.
			return candidates.OrderBy(x => MMVector3.Distance(character.Position, x.Position)).ThenBy(x => x.BattleCharacterID).FirstOrDefault();
		}

		private void AutoAttack(BattleCharacter character, double now)
		{
			IBattleCharacter self = character;
			IBattleCharacter target = AttackTarget(character);
			// The target found is stored, so it stays chosen on later Steps while it lives.
			if (target != self.AutoAttackTarget)
			{
				self.AutoAttackTarget = target;
			}
			var skill = self.AutoAttackSkill as BattleSkill;
			if (target == null || skill == null)
			{
				// With no target or no auto-attack skill, a moving character stops and goes idle;
				// a standing one is left as it is.
				if (character.IsMoving)
				{
					character.StopMoving();
					self.CharacterIdle();
				}
				return;
			}
			var commandTarget = new CharacterCommandTarget(target);
			if (!InRange(character, skill, commandTarget))
			{
				// The character is sent toward the target's position on each Step until it is in
				// range.
				character.MoveTo(target.Position);
				return;
			}
			// Once in range the character stands still, even while the attack is on cooldown, and
			// swings as soon as CanUse allows it.
			character.StopMoving();
			if (CanUse(skill))
			{
				character.BeginCast(skill, commandTarget, now);
			}
		}

		/// <summary>
		/// The characters a skill lands on: its target alone, everyone on the target's side
		/// (Team), everyone (All), widened by the largest effect radius around the target.
		/// </summary>
		private List<IBattleCharacter> AffectedCharacters(BattleSkill skill, ICommandTarget target)
		{
			IStaticSkill staticSkill = skill.Skill.StaticSkill;
			bool healing = IsHealing(skill);
			// wantsDead selects living or dead characters for every list type, so a revive skill
			// reaches only corpses.
			bool wantsDead = TargetsDead(skill);
			IEnumerable<IBattleCharacter> side = healing ? Allies(skill.Caster) : Enemies(skill.Caster);
			// Only StaticSkill rows carry a list type; any other IStaticSkill counts as Single.
			var row = staticSkill as StaticSkill;
			SkillTargetListType listType = row != null ? row.TargetListType : SkillTargetListType.Single;
			List<IBattleCharacter> affected;
			if (listType == SkillTargetListType.All)
			{
				// All covers both sides, whether the skill heals or hurts.
				affected = AllCharacters.Where(x => x.IsDead == wantsDead).ToList();
			}
			else if (listType == SkillTargetListType.Team)
			{
				affected = side.Where(x => x.IsDead == wantsDead).ToList();
			}
			else
			{
				affected = new List<IBattleCharacter>();
				if (target.Character != null && target.Character.IsDead == wantsDead)
				{
					affected.Add(target.Character);
				}
				// Uses the largest effect radius, or 0 when there are no effects. A character
				// counts if its edge is inside the radius: radius 3 reaches a character of radius
				// 1 whose centre is 4 away.
				float radius = skill.Skill.Effects.Select(x => x.StaticEffect != null ? x.StaticEffect.RadiusYards : 0f).DefaultIfEmpty(0f).Max();
				if (radius > 0)
				{
					foreach (IBattleCharacter character in side)
					{
						// Splash takes only the side chosen by IsHealing. The Contains check keeps
						// the main target from being added twice.
						if (!affected.Contains(character) && character.IsDead == wantsDead
							&& MMVector3.Distance(character.Position, target.Position) - character.Radius <= radius)
						{
							affected.Add(character);
						}
					}
				}
			}
			// Sorted by id so that effects land in a fixed order.
			return affected.OrderBy(x => x.BattleCharacterID).ToList();
		}

		/// <summary>
		/// The skill goes off: its power is shared out over its effects, each reaching every
		/// affected character straight away or, with projectile visuals, when its projectile lands.
		/// A skill without effect rows hits directly with its full power.
		/// </summary>
		private void Execute(BattleSkill skill, ICommandTarget target)
		{
			IBattleCharacter caster = skill.Caster;
			bool healing = IsHealing(skill);
			// Power is worked out once per cast. The same share goes to every affected character;
			// it is not divided among them.
			float power = skill.Power(healing);
			List<IBattleCharacter> affected = AffectedCharacters(skill, target);
			// Effects without a static row are dropped before the share is worked out. For
			// example, power 90 with three effects gives 30 per effect to each receiver.
			List<LeveledEffect> effects = skill.Skill.Effects.Where(x => x.StaticEffect != null).ToList();
			if (effects.Count == 0)
			{
				foreach (IBattleCharacter character in affected)
				{
					Hit(null, caster, character, power, healing);
				}
				return;
			}
			float share = power / effects.Count;
			var origin = new CharacterCommandTarget(caster);
			foreach (LeveledEffect effect in effects)
			{
				if (EffectStarted != null)
				{
					EffectStarted(effect, share);
				}
				ShowVisualFx(caster, target, origin, effect, effect.StaticEffect.VisualFxList);
				foreach (IBattleCharacter character in affected)
				{
					// These copies are captured by the projectile callback, which runs later.
					LeveledEffect landing = effect;
					IBattleCharacter receiver = character;
					List<IStaticVisualFx> projectiles = effect.StaticEffect.ProjectileVisualFxList;
					// Projectiles are only sent to others; an effect on the caster itself always
					// lands at once.
					if (projectiles != null && projectiles.Count > 0 && receiver != caster)
					{
						ProjectileEffectCommand projectile = BattleCommandFactory.CreateProjectileEffectCommand(effect, caster, new CharacterCommandTarget(receiver), origin);
						// Land runs from OnArrived, so by then the receiver may have died or the
						// battle may have ended; Land checks both.
						projectile.OnArrived = () => Land(landing, caster, receiver, share, healing);
						projectile.Start(_now);
						_effectCommands.Add(projectile);
					}
					else
					{
						Land(landing, caster, receiver, share, healing);
					}
				}
			}
		}

		private void Land(LeveledEffect effect, IBattleCharacter caster, IBattleCharacter target, float amount, bool healing)
		{
			// An effect arriving after the battle has ended does nothing.
			if (IsComplete)
			{
				return;
			}
			// A healing effect revives a dead receiver and then heals it. A harmful effect on a
			// corpse counts as missed.
			if (target.IsDead && healing)
			{
				target.Reanimate();
			}
			else if (target.IsDead)
			{
				if (EffectMissedOrResisted != null)
				{
					EffectMissedOrResisted(effect);
				}
				target.CharacterEffectMissed(effect, caster);
				return;
			}
			ShowVisualFx(caster, new CharacterCommandTarget(target), new CharacterCommandTarget(caster), effect, effect.StaticEffect.ImpactVisualFxList);
			Hit(effect, caster, target, amount, healing);
			// After the hit, each affix that has a static row is added to the receiver at the
			// current battle time.
			foreach (LeveledAffix affix in effect.Affixes)
			{
				if (affix.StaticAffix != null)
				{
					((BattleCharacter)target).AddAffix(affix, _now);
				}
			}
			// A null summon list counts as empty, and each summon appears next to the caster.
			foreach (IStaticMonster monster in effect.StaticEffect.SummonMonsters ?? new List<IStaticMonster>())
			{
				Summon(caster, monster.Id);
			}
		}

		private void Hit(LeveledEffect effect, IBattleCharacter caster, IBattleCharacter target, float amount, bool healing)
		{
			// The amount is rounded to whole health with Math.Round's default to-even rule, so
			// 12.5 becomes 12 and 13.5 becomes 14.
			long value = (long)Math.Round(amount);
			if (healing)
			{
				target.CurrentHealth = target.CurrentHealth + value;
			}
			else
			{
				long before = target.CurrentHealth;
				target.CurrentHealth = before - value;
				// Damage dealt is read back from CurrentHealth after it is set. Any limit the
				// setter applies is therefore what counts toward DamageGiven and MonsterDamage.
				long dealt = before - target.CurrentHealth;
				caster.DamageGiven += dealt;
				if (!target.IsPlayer)
				{
					MonsterDamage += dealt;
				}
			}
			if (effect != null && EffectApplied != null)
			{
				EffectApplied(effect, amount);
			}
			// Only harm can kill: health at or below zero on a living character calls Die.
			if (!healing && target.CurrentHealth <= 0 && !target.IsDead)
			{
				Die(target);
			}
			// Reaching the damage cap wins at once, even with monsters still alive. With a cap of
			// 1000 and 980 dealt, a 30-point hit ends the battle as a victory.
			if (!IsComplete && DamageCap > 0 && MonsterDamage >= DamageCap)
			{
				Complete(true);
			}
		}

		private void Die(IBattleCharacter character)
		{
			character.CharacterDied();
			// The dead character's order is dropped, and every reference to it as a target or
			// taunter is cleared so nobody keeps aiming at it.
			_orders.Remove(character);
			foreach (IBattleCharacter other in AllCharacters)
			{
				if (other.AutoAttackTarget == character)
				{
					other.AutoAttackTarget = null;
				}
				if (other.TauntedBy == character)
				{
					other.TauntedBy = null;
				}
			}
			if (CharacterDied != null)
			{
				CharacterDied(character);
			}
			// The death that empties a side marks its character as IsLastDeadCharacter. Monsters
			// are checked first, so if both sides are empty the battle counts as won.
			if (_nonPlayerCharacters.All(x => x.IsDead))
			{
				character.IsLastDeadCharacter = true;
				Complete(true);
			}
			else if (_playerCharacters.All(x => x.IsDead))
			{
				character.IsLastDeadCharacter = true;
				Complete(false);
			}
		}

		private void Summon(IBattleCharacter summoner, int staticMonsterId)
		{
			// The summon appears two radii along x from the summoner and takes the summoner's
			// IsPlayer.
			var config = new BattleHeroConfig
			{
				Type = BattleHeroType.Monster,
				TypeId = staticMonsterId,
				IsPlayer = summoner.IsPlayer,
				Position = summoner.Position + new MMVector3(summoner.Radius * 2f, 0f, 0f)
			};
			IBattleCharacter summoned = BattleCharacterProvider.Instance.Factory.CharacterWithConfig(config);
			// SummonedBy lists the direct summoner first, then the summoner's own summoners, so a
			// chain keeps every ancestor.
			summoned.SummonedBy.Add(summoner);
			summoned.SummonedBy.AddRange(summoner.SummonedBy);
			AddCharacter(summoned);
			if (CharacterSummoned != null)
			{
				CharacterSummoned(summoned);
			}
		}

		private void ShowVisualFx(IBattleCharacter caster, ICommandTarget target, ICommandTarget origin, LeveledEffect effect, List<IStaticVisualFx> visualFx)
		{
			// No command is made when there are no visual rows.
			if (visualFx == null || visualFx.Count == 0)
			{
				return;
			}
			IVisualFxCommand command = BattleCommandFactory.CreateVisualFxCommand(caster, target, origin, effect, visualFx);
			command.Start(_now);
			_visualFxCommands.Add(command);
		}

		private void Complete(bool victory)
		{
			// Both flags are set, so IsComplete turns true and later Step, Land and Hit calls
			// return early. Every character stops casting, moving and channeling before Completed
			// fires.
			IsVictory = victory;
			IsDefeat = !victory;
			foreach (IBattleCharacter character in AllCharacters)
			{
				var battleCharacter = (BattleCharacter)character;
				if (battleCharacter.CastingSkill != null)
				{
					battleCharacter.EndCast();
				}
				battleCharacter.StopMoving();
				battleCharacter.EndChannel();
			}
			if (Completed != null)
			{
				Completed();
			}
		}
	}
}
