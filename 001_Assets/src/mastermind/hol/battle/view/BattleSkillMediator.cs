/*
 * Wires one skill button view to the battle signals. A press may show debug floaty text for
 * missing mana or a running cooldown, then dispatches SkillTappedSignal if the skill may be
 * tapped. A selection signal highlights only the matching button. An enqueue signal flashes its
 * label, and silence sends a null tap to deselect.
 */
using System;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.settings.model;
using mastermind.core.util;
using mastermind.hol.battlesim.model;
using mastermind.hol.common;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.gamedata.util;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace mastermind.hol.battle.view
{
    public class BattleSkillMediator : Mediator
    {
        // Strange lifecycle
        [Inject]
        public SkillTappedSignal SkillTappedSignal { get; set; }

        [Inject]
        public SkillSelectedSignal SkillSelectedSignal { get; set; }

        [Inject]
        public SkillEnqueuedSignal SkillEnqueuedSignal { get; set; }

        // View
        [Inject]
        public BattleSkillView View { get; set; }
        
        [Inject]
        public IBattleTimer BattleTimer { get; set; }
        
        [Inject]
        public IAtlasLoader AtlasLoader { get; set; }

        /// <summary>
        /// Every listener and click handler added here is removed in OnRemove before the base
        /// cleanup runs.
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();
            View.DeselectBecauseSilence.AddListener(OnDeselectBecauseSilence);
            EventDelegate.Add(View.Button.onClick, OnSkillButtonPressed);
            SkillSelectedSignal.AddListener(OnSkillSelected);
            SkillEnqueuedSignal.AddListener(OnSkillEnquued);
        }

        public override void OnRemove()
        {
            View.DeselectBecauseSilence.RemoveListener(OnDeselectBecauseSilence);
            EventDelegate.Remove(View.Button.onClick, OnSkillButtonPressed);
            SkillSelectedSignal.RemoveListener(OnSkillSelected);
            SkillEnqueuedSignal.RemoveListener(OnSkillEnquued);
            base.OnRemove();
        }

        private void OnDeselectBecauseSilence()
        {
            Logger.Warn("DESELECTING BATTLE SKILL BECAUSE SILENCE");
            // A null skill tells listeners to drop the current selection.
            SkillTappedSignal.Dispatch(null);
        }

        private void OnSkillButtonPressed()
        {
            // Missing mana only shows text under the debug flag; the dispatch check below does not
            // look at mana.
            if (View.BattleSkill.Caster.CurrentMana < View.BattleSkill.ManaCost() )
            {
                if (BattleDebugSettings.Instance.Flags.Has(BattleDebugFlag.ShowInsufficientManaText))
                {
                    FloatyTextManager.CreateFloatyText(FloatyTextType.Battle_SkillText, 
                        "Not enough mana!", 
                        gameObject);
                }
            }
            else if (View.OnCooldown && BattleDebugSettings.Instance.Flags.Has(BattleDebugFlag.ShowOnCooldownText))
            {
                var globalSecondsRemaining = View.BattleSkill.Caster.GlobalCooldownSecondsRemaining();
                var cooldownSecondsRemaining = View.BattleSkill.CooldownSecondsRemaining();

                // Whichever wait is longer is shown, rounded by N0: global 3.2 and skill 1.5 shows
                // 3; global 1 and skill 2.6 shows 3.
                if (globalSecondsRemaining > 0 && globalSecondsRemaining > cooldownSecondsRemaining)
                {
                    FloatyTextManager.CreateFloatyText(FloatyTextType.Battle_SkillText, globalSecondsRemaining.ToString("N0"), gameObject);
                }
                else if (cooldownSecondsRemaining > 0)
                {
                    FloatyTextManager.CreateFloatyText(FloatyTextType.Battle_SkillText, cooldownSecondsRemaining.ToString("N0"), gameObject);
                }
            }

            // Dispatches when the skill is neither cooling down nor disabled. It also dispatches
            // when battles do not pause for skill choice and the skill has a target: a cooling
            // skill with a target type still sends a tap then.
            if (!(View.OnCooldown || View.BattleSkill.IsDisabled())
                || (!StaticGameProp.PauseBattleForSkill
                && !View.IsNoneTypeSkillTarget))
            {
                SkillTappedSignal.Dispatch(View.BattleSkill);
            }
        }

        private void OnSkillSelected(IBattleSkill battleSkill)
        {
            if (View.BattleSkill != null)
            {
                // Highlights only this button's skill, and only if it needs a target, so a null
                // selection clears every button.
                View.Selected = !View.IsNoneTypeSkillTarget && battleSkill == View.BattleSkill;
            }
        }

        private void OnSkillEnquued(IBattleSkill battleSkill)
        {
            // Only the matching button flashes, and only while its object is active.
            if (View.BattleSkill == battleSkill && View.gameObject.activeSelf)
                View.FlashSkillLabel();
        }
    }
}
