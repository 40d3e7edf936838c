/*
 * Holds the battle HUD widgets and the logic that fills them: reward counters, the battle label,
 * time and damage-cap layout, the speed button and the skill-target instruction. The mediator
 * calls Init, Populate and the refresh and instruction methods, and owns the current BattleSpeed
 * through them. Crates are counted in a private list copied from the dungeon model, so crates
 * earned later can be added without touching the model. The instruction container pulses with one
 * tween that is reused and toggled back and forth.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.mastermind.hol.common.view;
using Assets.scripts.mastermind.hol.settings.model;
using mastermind.core.util;
using mastermind.hol.battle.model;
using mastermind.hol.battlesim;
using mastermind.hol.battlesim.model;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.loot;
using mastermind.hol.gamedata.models.player;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.gamedata.util;
using strange.extensions.mediation.impl;
using UnityEngine;
using Assets.scripts.mastermind.hol.util;

namespace mastermind.hol.battle.view
{
    public class BattleHudView : View
    {
        [SerializeField]
        public UILabel BattleLabel;

        [SerializeField]
        public UILabel TimeRemainingLabel;

        [SerializeField]
        public UILabel SoftCurrencyLabel;

        [SerializeField]
        public UILabel SkillTargetInstructionLabel;

        [SerializeField]
        public UILabel ErrorTargetInstructionLabel;

        [SerializeField]
        public GameObject SkillTargetInstructionContainer;

        [SerializeField]
        public Transform SoftCurrencyIcon;

        [SerializeField]
        public UILabel CrateLabel;

        [SerializeField]
        public Transform CrateIcon;

        [SerializeField]
        public UIButton PauseButton;

        [SerializeField]
        public UIButton SpeedButton;

        [SerializeField]
        public UILabel SpeedButtonLabel;

        [SerializeField]
        public GameObject DamageCapContainer;

        [SerializeField]
        public HolProgressBar DamageCapProgressBar;

        [SerializeField]
        public UILabel DamageCapLabel;

        /// <summary>
        /// Current speed choice; Init sets it to 1x and the mediator cycles it.
        /// </summary>
        internal BattleSpeeds BattleSpeed;

        /// <summary>
        /// Pairs a time-scale multiplier with the text shown on the speed button.
        /// </summary>
        internal class SpeedDef
        {
            public int Speed;
            public string DisplayName;

            public SpeedDef(int f, string s)
            {
                Speed = f;
                DisplayName = s;
            }
        }

        /// <summary>
        /// Max is only a count used for wrapping and has no SpeedDefs entry.
        /// </summary>
        internal enum BattleSpeeds
        {
            OneX,
            TwoX,
            FourX,
            Max,
        }

        /// <summary>
        /// Static, so every HUD instance shares the same table.
        /// </summary>
        internal static Dictionary<BattleSpeeds, SpeedDef> SpeedDefs = new Dictionary<BattleSpeeds, SpeedDef>
        {
            {BattleSpeeds.OneX,new SpeedDef(1, "1x")},
            {BattleSpeeds.TwoX,new SpeedDef(2, "2x")},
            {BattleSpeeds.FourX,new SpeedDef(4, "4x")},
        };

        /// <summary>
        /// Null until RefreshCratesEarned runs, so AddCrateEarned does nothing before then.
        /// </summary>
        private List<PlayerLoot> _cratesShown;

        public void ResetRewards(IDungeonModel dungeonModel)
        {
            RefreshCratesEarned(dungeonModel);
            RefreshSoftCurrencyEarned(dungeonModel);
        }

        public void RefreshSoftCurrencyEarned(IDungeonModel dungeonModel)
        {
            SoftCurrencyLabel.text = NumberFormatter.Format(dungeonModel.SoftCurrencyEarned);
        }

        public void RefreshCratesEarned(IDungeonModel dungeonModel)
        {
            // A new list copies the model's crates, so later adds change only the HUD count.
            _cratesShown = new List<PlayerLoot>(dungeonModel.CratesEarned);
            CrateLabel.text = NumberFormatter.Format(_cratesShown.Count);
        }

        public void AddCrateEarned(PlayerLoot crateEarned)
        {
            // Duplicates are skipped through Contains, which uses PlayerLoot's equality.
            if (_cratesShown != null && !_cratesShown.Contains(crateEarned))
            {
                _cratesShown.Add(crateEarned);
                CrateLabel.text = NumberFormatter.Format(_cratesShown.Count);
            }
        }

        /// <summary>
        /// Created by the first instruction display and reused after that.
        /// </summary>
        private TweenAlpha _tween;

        public void Init()
        {
            BattleSpeed = BattleSpeeds.OneX;
        }

        public void Populate(BattleRunner battleRunner, Assets.scripts.mastermind.hol.battle.model.IGameMode gameMode)
        {
            // Either argument null leaves the HUD untouched.
            if (gameMode == null || battleRunner == null)
                return;

            var battleModel = battleRunner.BattleModel;

            TimeRemainingLabel.text = string.Empty;
            // The label is cleared here and hidden when there is no time limit; the mediator's
            // Update writes the countdown.
            TimeRemainingLabel.gameObject.SetActive(battleModel.TimeLimit > 0);

            // Turning encoding off shows the battle label text literally, without NGUI markup
            // parsing.
            BattleLabel.supportEncoding = false;
            BattleLabel.text = gameMode.GetBattleLabel(battleRunner);

            DamageCapContainer.SetActive(battleModel.DamageCap > 0);

            // With a damage cap the time label is anchored further down than without one. Without
            // a cap the anchors move only while the time label is active.
            if (battleModel.DamageCap > 0)
            {
                DamageCapProgressBar.SetPercent(battleModel.MonsterDamage / (float)battleModel.DamageCap);
                DamageCapLabel.text = string.Empty;
                TimeRemainingLabel.topAnchor.absolute = -77;
                TimeRemainingLabel.bottomAnchor.absolute = -99;
            }
            else if(TimeRemainingLabel.gameObject.activeSelf)
            {
                TimeRemainingLabel.topAnchor.absolute = -14;
                TimeRemainingLabel.bottomAnchor.absolute = -36;
            }

            //Updates for new speedup ui
            SpeedButton.gameObject.SetActive(
                battleModel.IsAutobattling && (StaticGameProp.EnableSpeedUpAutoBattle || BattleDebugSettings.Instance.Flags.Has(BattleDebugFlag.ShowSpeedupUi)));
            // BattleSpeed is kept between calls, so the label shows whatever speed was last
            // chosen.
            SpeedButtonLabel.text = SpeedDefs[BattleSpeed].DisplayName;
        }

        /// <summary>
        /// The checks run in order and the first match wins: a skill flagged both Ally and Enemy
        /// shows the ally prompt, and an enemy-targeted skill with no enemy that is done spawning
        /// shows the error prompt.
        /// </summary>
        public void SetSkillInstruction(IBattleSkill skill, IBattleModel battleModel)
        {
            if (skill == null)
            {
                SetSkillTargetInstruction(string.Empty);
                return;
            }

            var staticSkillTarget = skill.Skill.StaticSkill.TargetType;
            var uiTarget = skill.Skill.StaticSkill.UiTargetType;

            if (uiTarget.Has(SkillUiTargetType.Enemy)
                && battleModel.Enemies(skill.Caster).Any(x => !x.IsSpawning) == false)
            {
                SetSkillTargetInstruction("BATTLE_TARGET_NOT_AVAILABLE", true);
            }
            else if (staticSkillTarget.Has(SkillTarget.DeadAlly) || staticSkillTarget.Has(SkillTarget.DeadEnemy) || staticSkillTarget.Has(SkillTarget.Self))
            {
                SetSkillTargetInstruction("BATTLE_TARGET_AREA");
            }
            else if (staticSkillTarget.Has(SkillTarget.AliveAlly) || staticSkillTarget.Has(SkillTarget.Ally))
            {
                SetSkillTargetInstruction("BATTLE_TARGET_ALLY");
            }
            else if (staticSkillTarget.Has(SkillTarget.Enemy))
            {
                SetSkillTargetInstruction("BATTLE_TARGET_ENEMY");
            }
            else
            {
                SetSkillTargetInstruction(string.Empty);
            }
        }

        /// <summary>
        /// The key goes to exactly one label: the error label when error is true, otherwise the
        /// normal one. The other label is cleared, and an empty key hides the container.
        /// </summary>
        private void SetSkillTargetInstruction(string clientString, bool error = false)
        {
            SkillTargetInstructionLabel.SetKey(error ? string.Empty : clientString);
            ErrorTargetInstructionLabel.SetKey(error ? clientString : string.Empty);

            SkillTargetInstructionContainer.gameObject.SetActive(clientString != string.Empty);
            if (SkillTargetInstructionContainer.gameObject.activeSelf)
            {
                TweenSkillTargetInstruction();
            }
        }

        /// <summary>
        /// On completion the tween calls this method again, which toggles its direction, so the
        /// alpha keeps swinging back and forth. Clearing onFinished first leaves this as the only
        /// finish handler.
        /// </summary>
        private void TweenSkillTargetInstruction()
        {
            if (_tween == null)
            {
                _tween = TweenUtil.TweenAlpha(SkillTargetInstructionContainer.gameObject, 1.0f, 0.6f, 0.45f, 0,
                    UITweener.Method.EaseIn, null);
                _tween.onFinished.Clear();
                _tween.AddOnFinished(TweenSkillTargetInstruction);
            }
            else
            {
                _tween.Toggle();
            }
        }

        public void EnablePauseButton()
        {
            PauseButton.gameObject.SetActive(true);
        }

        /// <summary>
        /// Hides the speed button too, so neither control is usable while pausing is off.
        /// </summary>
        public void DisablePauseButton()
        {
            PauseButton.gameObject.SetActive(false);
            SpeedButton.gameObject.SetActive(false);
        }

        public void ShowSpeedUi()
        {
            // Same gate as in Populate but without the autobattle check.
            if (StaticGameProp.EnableSpeedUpAutoBattle || BattleDebugSettings.Instance.Flags.Has(BattleDebugFlag.ShowSpeedupUi))
            {
                SpeedButton.gameObject.SetActive(true);
            }
        }
    }
}
