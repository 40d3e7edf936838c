/*
 * Shows target-highlight visual effects on one battle character while the player picks a skill and
 * a target. The skill-selected and skill-targeted signals each pick a static effect to run, based
 * on the skill's UI target flags and on whether the character is a player. Each kind of effect is
 * kept in its own command field, together with the target type it stands for. Update binds to
 * whatever character the view currently holds, drives both commands each frame with Unity time,
 * and tears them down when they complete or the character dies. Listeners on the character are
 * swapped whenever the view's character changes.
 */
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.battle;
using mastermind.hol.battle.controller;
using mastermind.hol.battle.model;
using mastermind.hol.battle.view;
using mastermind.hol.battlesim.commands;
using mastermind.hol.battlesim.commands.visualfx;
using mastermind.hol.battlesim.model;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.property;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.battle.view
{
    public class BattleCharacterFxMediator : Mediator
    {
        /// <summary>
        /// Character whose kill and spawn-complete signals are subscribed; null until Update first
        /// finds one on the view, and null again after a kill or deactivation.
        /// </summary>
        private IHolBattleCharacter _battleCharacter;

        /// <summary>
        /// Effect started by a skill selection; it lives until it completes, the chosen target type
        /// changes, or the character dies or is swapped.
        /// </summary>
        private IVisualFxCommand _targetFxCommand;
        /// <summary>
        /// Effect started when this character is the one a skill is aimed at; it is managed like
        /// the selection effect, but through the targeted signal.
        /// </summary>
        private IVisualFxCommand _targetSelectedFxCommand;

        /// <summary>
        /// Target types the two running effects stand for; a signal that yields the same type again
        /// leaves the running effect alone instead of restarting it.
        /// </summary>
        private SkillUiTargetType _currentTargetedType = SkillUiTargetType.None;
        private SkillUiTargetType _currentSkillSelectedType = SkillUiTargetType.None;

        #region Dependency Injections

        [Inject]
        public SkillSelectedSignal SkillSelectedSignal { get; set; }

        [Inject]
        public SkillTargetedSignal SkillTargetedSignal { get; set; }

        [Inject]
        public IStaticDataModel StaticDataModel { get; set; }

        [Inject]
        public BattleCharacterView View { get; set; }

        [Inject]
        public IBattleGameController BattleGameController { get; set; }
        #endregion

        #region Protected Methods

        protected override void OnActivate()
        {
            base.OnActivate();

            SkillSelectedSignal.AddListener(OnSkillSelected);
            SkillTargetedSignal.AddListener(OnSkillTargeted);
        }

        /// <summary>
        /// Stops both effects before dropping the signal and character listeners, so no command
        /// keeps running after the mediator goes inactive.
        /// </summary>
        protected override void OnDeactivate()
        {
            CleanupTargetFxCommand();
            CleanupTargetSelectedFxCommand();

            SkillSelectedSignal.RemoveListener(OnSkillSelected);
            SkillTargetedSignal.RemoveListener(OnSkillTargeted);

            RemoveCharacterListeners();

            base.OnDeactivate();
        }

        private void AddCharacterListeners()
        {
            _battleCharacter.killCharacterSignal.AddListener(OnCharacterKill);
            _battleCharacter.CharacterSpawnCompleteSignal.AddListener(OnCharacterSpawnComplete);
        }

        private void RemoveCharacterListeners()
        {
            // Guarded because this runs from deactivation, a kill and a character swap, and any of
            // these may find no bound character.
            if (_battleCharacter != null)
            {
                _battleCharacter.killCharacterSignal.RemoveListener(OnCharacterKill);
                _battleCharacter.CharacterSpawnCompleteSignal.RemoveListener(OnCharacterSpawnComplete);
                _battleCharacter = null;
            }
        }

        protected void Update()
        {
            if (View == null || View.HolBattleCharacter == null)
            {
                return;
            }

            // The view may be handed a different character at any time, so the effects and
            // listeners of the old one are torn down before the new one is bound.
            if (_battleCharacter != View.HolBattleCharacter)
            {
                CleanupTargetFxCommand();
                CleanupTargetSelectedFxCommand();

                RemoveCharacterListeners();

                _battleCharacter = View.HolBattleCharacter;

                AddCharacterListeners();
            }

            // Checked every frame as well as through the kill signal, so effects stop even if the
            // character is already dead when it is bound.
            if (_battleCharacter.IsDead)
            {
                CleanupTargetFxCommand();
                CleanupTargetSelectedFxCommand();
            }

            // Finished commands are stopped and cleared, which also resets their recorded target
            // type; running ones advance with Time.time and the smoothed frame delta.
            if (_targetFxCommand != null)
            {
                if (_targetFxCommand.IsComplete)
                {
                    CleanupTargetFxCommand();
                }
                else
                {
                    _targetFxCommand.Update(Time.time, Time.smoothDeltaTime);
                }
            }

            if (_targetSelectedFxCommand != null)
            {
                if (_targetSelectedFxCommand.IsComplete)
                {
                    CleanupTargetSelectedFxCommand();
                }
                else
                {
                    _targetSelectedFxCommand.Update(Time.time, Time.smoothDeltaTime);
                }
            }
        }
        #endregion

        #region SkillSelected Methods

        private void OnSkillSelected(IBattleSkill battleSkill)
        {
            // No selection effect is shown while the character is spawning or dead;
            // OnCharacterSpawnComplete replays the current selection once spawning ends.
            if (_battleCharacter == null || _battleCharacter.IsSpawning || _battleCharacter.IsDead)
            {
                return;
            }

            // Branches are tried in order and the first match wins. TargetAlly needs a player
            // character that is not the selected one, TargetSelfGlobal any player character, and
            // TargetEnemy a non-player one. For example, a skill flagged TargetAlly and
            // TargetEnemy on a non-player character fails the first two branches and gets the
            // enemy effect. A null skill leaves None, which clears the effect.
            var visualFx = new List<IStaticVisualFx>();

            var targetType = SkillUiTargetType.None;
            if (battleSkill != null)
            {
                var battleSkillTargetType = battleSkill.Skill.StaticSkill.UiTargetType;
                if (battleSkillTargetType.Has(SkillUiTargetType.TargetAlly) && _battleCharacter.IsPlayer && !_battleCharacter.IsSelected)
                {
                    targetType = SkillUiTargetType.TargetAlly;
                    visualFx.Add(StaticDataModel.Get<IStaticVisualFx>(StaticGameProp.TargetAllyFx));
                }
                else if (battleSkillTargetType.Has(SkillUiTargetType.TargetSelfGlobal) && _battleCharacter.IsPlayer)
                {
                    targetType = SkillUiTargetType.TargetSelfGlobal;
                    visualFx.Add(StaticDataModel.Get<IStaticVisualFx>(StaticGameProp.TargetAllyFx));
                }
                else if (battleSkillTargetType.Has(SkillUiTargetType.TargetEnemy) && !_battleCharacter.IsPlayer)
                {
                    targetType = SkillUiTargetType.TargetEnemy;
                    visualFx.Add(StaticDataModel.Get<IStaticVisualFx>(StaticGameProp.TargetEnemyFx));
                }
            }

            // On a change the old command is stopped first; with None the list is empty, so
            // nothing new starts and the character ends up unhighlighted.
            if (targetType != _currentSkillSelectedType)
            {
                CleanupTargetFxCommand();
                _currentSkillSelectedType = targetType;

                if (visualFx.Count > 0)
                {
                    // The character is both the source and each target, so the effect plays on
                    // itself.
                    _targetFxCommand = BattleCommandFactory.CreateVisualFxCommand(_battleCharacter, new CharacterCommandTarget(_battleCharacter), new CharacterCommandTarget(_battleCharacter), null, visualFx);
                    _targetFxCommand.Start(Time.time);
                }
            }
        }

        private void OnSkillTargeted(IBattleSkill battleSkill, ICommandTarget target)
        {
            var visualFx = new List<IStaticVisualFx>();

            var targetType = SkillUiTargetType.None;
            // Only the character the skill is aimed at gets a type; every other character computes
            // None here and drops its targeted effect. Unlike selection, spawning and dead states
            // are not checked here.
            if (battleSkill != null && target.Character == _battleCharacter)
            {
                var battleSkillTargetType = battleSkill.Skill.StaticSkill.UiTargetType;
                if (battleSkillTargetType.Has(SkillUiTargetType.TargetAlly) && _battleCharacter.IsPlayer && !_battleCharacter.IsSelected)
                {
                    targetType = SkillUiTargetType.TargetAlly;
                    visualFx.Add(StaticDataModel.Get<IStaticVisualFx>(StaticGameProp.TargetAllySelectedFx));
                }
                else if (battleSkillTargetType.Has(SkillUiTargetType.TargetSelfGlobal) && _battleCharacter.IsPlayer)
                {
                    targetType = SkillUiTargetType.TargetSelfGlobal;
                    visualFx.Add(StaticDataModel.Get<IStaticVisualFx>(StaticGameProp.TargetAllySelectedFx));
                }
                else if (battleSkillTargetType.Has(SkillUiTargetType.TargetEnemy) && !_battleCharacter.IsPlayer)
                {
                    targetType = SkillUiTargetType.TargetEnemy;
                    visualFx.Add(StaticDataModel.Get<IStaticVisualFx>(StaticGameProp.TargetEnemySelectedFx));
                }
            }

            if (targetType != _currentTargetedType)
            {
                CleanupTargetSelectedFxCommand();
                _currentTargetedType = targetType;

                if (visualFx.Count > 0)
                {
                    _targetSelectedFxCommand = BattleCommandFactory.CreateVisualFxCommand(_battleCharacter, new CharacterCommandTarget(_battleCharacter), new CharacterCommandTarget(_battleCharacter), null, visualFx);
                    _targetSelectedFxCommand.Start(Time.time);
                }
            }
        }
        #endregion

        #region Callback methods

        private void OnCharacterSpawnComplete()
        {
            // Re-runs the selection logic for a skill that was chosen while this character was
            // still spawning.
            if (BattleGameController.SelectedBattleSkill != null)
            {
                OnSkillSelected(BattleGameController.SelectedBattleSkill);
            }
        }

        private void OnCharacterKill(IHolBattleCharacter character)
        {
            // After unbinding, the next Update rebinds to the view's character if it is still set,
            // and its IsDead check then clears the effects again.
            CleanupTargetFxCommand();
            CleanupTargetSelectedFxCommand();
            RemoveCharacterListeners();
        }

        #endregion

        #region Private methods

        private void CleanupTargetFxCommand()
        {
            if (_targetFxCommand != null)
            {
                // Resetting the type to None makes the next non-None signal start a fresh command;
                // when no command exists, the recorded type is left unchanged.
                _targetFxCommand.Stop();
                _targetFxCommand = null;

                _currentSkillSelectedType = SkillUiTargetType.None;
            }
        }

        private void CleanupTargetSelectedFxCommand()
        {
            if (_targetSelectedFxCommand != null)
            {
                _targetSelectedFxCommand.Stop();
                _targetSelectedFxCommand = null;

                _currentTargetedType = SkillUiTargetType.None;
            }
        }
        #endregion
    }
}
