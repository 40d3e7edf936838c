/*
 * Shows one hero skill as a button whose radial fill tracks how far the skill is from being
 * usable, with a brief flash when it becomes ready. Populate binds the skill and builds a list of
 * (running?, seconds remaining, full length) timers for the cooldown, the startup delay and the
 * caster's global cooldown. Each frame Update calls UpdateStats to compute the target fill, runs
 * any flash animation, eases the displayed fill toward the target, and syncs the silenced overlay
 * and the label with the selection. When a selected skill is silenced, DeselectBecauseSilence is
 * dispatched for listeners.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.util;
using mastermind.gamedata.util;
using mastermind.hol.battlesim.model;
using mastermind.hol.common;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.localization;
using System;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace mastermind.hol.battle.view
{
    public class BattleSkillView : View
    {
        [SerializeField] public UISprite ActivatedSprite;
        [SerializeField] public UISprite DisabledSprite;
        [SerializeField] public UISprite IconSprite;
        [SerializeField] public UILabel SkillLabel;
        [SerializeField] public UISprite RadialFill;
        [SerializeField] public UISprite SkillFlash;
        [SerializeField] public UIButton Button;

        /// <summary>
        /// Set in Populate from the static skill's UI target type.
        /// </summary>
        internal bool IsNoneTypeSkillTarget;
        /// <summary>
        /// Dispatched on every UpdateStats call in which the skill is silenced while selected,
        /// until Selected is cleared.
        /// </summary>
        internal Signal DeselectBecauseSilence = new Signal();
        internal PlayerEquipment PlayerEquipment;
        internal IBattleSkill BattleSkill;

        /// <summary>
        /// A flash rises over 0.1 s to 45% alpha and then falls over 0.2 s, 0.3 s in total.
        /// </summary>
        private const float _flashFadeUpTime = 0.1f;
        private const float _flashFadeDownTime = 0.2f;
        private const float _flashFadeToPercent = 0.45f;
        
        private bool _alwaysShowSkillLabel;
        /// <summary>
        /// _fillPercent is the target computed in UpdateStats, with 0 meaning ready;
        /// _displayFillPercent is what the radial fill currently shows.
        /// </summary>
        private float _fillPercent;
        private float _displayFillPercent;
        private float _flashAlpha;
        /// <summary>
        /// float.MaxValue means no flash is running; FlashSkillFlash sets it to 0 to start one.
        /// </summary>
        private float _flashTime = float.MaxValue;
        
        /// <summary>
        /// Each entry holds a predicate telling whether a timer is running, its seconds remaining
        /// and its full length.
        /// </summary>
        private TripList<Func<bool>, Func<double>, Func<double>> _tripList;
        private bool _selected;

        public bool Selected 
        { 
            get
            {
                return _selected;
            }
            set
            {
                // The activated sprite is toggled only on an actual change.
                if (_selected != value)
                {
                    _selected = value;
                    ActivatedSprite.gameObject.SetActive(value);
                }
            } 
        }

        /// <summary>
        /// True for any non-zero fill, which includes a dead caster, casting or moving, and missing
        /// mana as well as timers.
        /// </summary>
        public bool OnCooldown { get { return _fillPercent > 0.0f; } }

        /// <summary>
        /// Binds the button to a hero's skill: the icon, whether the skill needs a target, and the
        /// timers that drive the fill (the skill's cooldown, its startup delay and the caster's
        /// global cooldown). A null skill leaves the button without stats.
        /// </summary>
        public void Populate(IBattleSkill battleSkill, PlayerEquipment playerEquipment)
        {
            BattleSkill = battleSkill;
            PlayerEquipment = playerEquipment;
            Selected = false;
            _fillPercent = 0.0f;
            _displayFillPercent = 0.0f;
            if (BattleSkill == null)
                return;

            IsNoneTypeSkillTarget = BattleSkill.Skill.StaticSkill.UiTargetType == SkillUiTargetType.None;
            _tripList = new TripList<Func<bool>, Func<double>, Func<double>>();
            _tripList.Add(BattleSkill.IsCooldownActive, BattleSkill.CooldownSecondsRemaining, BattleSkill.CooldownSeconds);
            _tripList.Add(BattleSkill.IsStartupDelayActive, BattleSkill.StartupDelaySecondsRemaining, BattleSkill.StartupDelaySeconds);
            // The global cooldown's remaining time comes from the caster, but its full length
            // comes from the skill.
            _tripList.Add(BattleSkill.Caster.IsGlobalCooldownActive, BattleSkill.Caster.GlobalCooldownSecondsRemaining, BattleSkill.GlobalCooldownSeconds);
            SkillLabel.SetKey(BattleSkill.Skill.StaticSkill.DisplayName);
            // The icon's sprite name is assigned in SetIconAtlas once the loader hands over the
            // atlas.
            AtlasLoader.Instance.LoadAtlasForSprite(BattleSkill.Skill.StaticSkill.Icon, SetIconAtlas);
        }

        public void FlashSkillFlash()
        {
            // Restarts the flash, snaps the displayed fill to the target and clears the silenced
            // overlay and the fill at once; Update restores the overlay from IsSilencedView after
            // the fade-up.
            _flashAlpha = 0.0f;
            _flashTime = 0.0f;
            _displayFillPercent = _fillPercent;
            DisabledSprite.gameObject.SetActive(false);
            RadialFill.fillAmount = 0f;
        }

        public void FlashSkillLabel()
        {
            FloatyTextManager.CreateFloatyText(FloatyTextType.Battle_SkillText, LocalizationModel.Instance.Get(BattleSkill.Skill.StaticSkill.DisplayName), gameObject);
        }

        /// <summary>
        /// Subtracts whole units until the value is at most 1, so 1.3 becomes about 0.3 and 2.0
        /// becomes 1.0; values at or below 1 pass through unchanged.
        /// </summary>
        private float ClampFill(float amount)
        {
            while (amount > 1.0f)
            {
                amount--;
            }
            return amount;
        }

        protected override void Update()
        {
            base.Update();

            UpdateStats();

            // During the fade-up the method returns early, so on those frames the fill, the
            // silenced overlay and the label are not updated.
            if (_flashTime < _flashFadeUpTime)
            {
                var x = (float)TweenFunctions.CubicEaseOut(_flashTime, 0.0f, 1.0f, _flashFadeUpTime);
                _flashAlpha = _flashFadeToPercent * x;
                _flashTime += UnityEngine.Time.smoothDeltaTime;
                WidgetUtil.SetAlpha(SkillFlash, _flashAlpha);
                return;
            }

            // 0.3 is the fade-up time plus the fade-down time. During the fade-down the displayed
            // fill follows the target exactly.
            if (_flashTime < 0.3f)
            {
                var y = (float)TweenFunctions.CubicEaseOut(_flashTime - _flashFadeUpTime, 0.0f, 1.0f, _flashFadeDownTime);
                _flashAlpha = _flashFadeToPercent * (1.0f - y);
                _flashTime += UnityEngine.Time.smoothDeltaTime;
                _displayFillPercent = _fillPercent;
                WidgetUtil.SetAlpha(SkillFlash, _flashAlpha);
            }
            else if (_flashAlpha > float.Epsilon)
            {
                // After a flash the alpha is zeroed once, and later frames skip this branch.
                _flashAlpha = 0f;
                WidgetUtil.SetAlpha(SkillFlash, _flashAlpha);
            }

            // Drops larger than 0.15 are stepped 0.15 per frame, while rises and smaller drops
            // apply at once. For example, a target of 0 from a displayed 0.6 shows 0.45, 0.3 and
            // 0.15, and then snaps to 0.
            if (_fillPercent - _displayFillPercent < -0.15f)
                _displayFillPercent += -0.15f;
            else
                _displayFillPercent = _fillPercent;

            RadialFill.fillAmount = ClampFill(_displayFillPercent);
            
            if (DisabledSprite.gameObject.activeSelf != BattleSkill.IsSilencedView)
                DisabledSprite.gameObject.SetActive(BattleSkill.IsSilencedView);

            if (SkillLabel.gameObject.activeSelf != _selected)
                SkillLabel.gameObject.SetActive(_selected);
        }

        public void UpdateStats()
        {
            if (BattleSkill == null)
                return;
            
            // A dead caster shows a full fill, and the silence check and timers are skipped.
            if (BattleSkill.Caster.IsDead)
            {
                _fillPercent = 1.0f;
                return;
            }

            if (BattleSkill.IsSilencedView && _selected)
                DeselectBecauseSilence.Dispatch();

            var maxValue = 0f;
            var longCooldown = 0f;

            // Among the running timers, the one with the most seconds left sets the fill. For
            // example, a cooldown with 3 of 10 s left and a global cooldown with 1 of 1.5 s left
            // gives a fill of 0.3 from the cooldown.
            foreach (var triple in _tripList)
                if (triple.Item1())
                {
                    var num = triple.Item2();
                    if (num > maxValue)
                    {
                        maxValue = (float)num;
                        longCooldown = (float)triple.Item3();
                    }
                }

            // If no timer is running, casting or moving fills the button. Otherwise a previously
            // non-zero fill drops to 0 and triggers the ready flash.
            if (longCooldown > double.Epsilon && maxValue > double.Epsilon)
                _fillPercent = maxValue / longCooldown;
            else if (BattleSkill.IsCasting || BattleSkill.IsMoving)
                _fillPercent = 1.0f;
            else if (_fillPercent > double.Epsilon)
            {
                _fillPercent = 0.0f;
                FlashSkillFlash();
            }

            // Mana can only raise the fill, to the missing share of the cost. For example, a cost
            // of 40 with 30 mana gives 1 - 0.75 = 0.25, and mana above the cost gives 0.
            if (BattleSkill.ManaCostView > 0.0f)
                _fillPercent = Math.Max(_fillPercent, Math.Max(0.0f, 1.0f - BattleSkill.Caster.CurrentMana / BattleSkill.ManaCostView));
        }

        private void SetIconAtlas(UIAtlas atlas)
        {
            IconSprite.atlas = atlas;
            IconSprite.spriteName = BattleSkill.Skill.StaticSkill.Icon;
        }
    }
}
