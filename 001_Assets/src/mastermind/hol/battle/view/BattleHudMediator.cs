/*
 * Connects the battle HUD view to battle signals and services. Signal listeners live from
 * OnRegister to OnRemove, and button handlers live from OnActivate to OnDeactivate. On activation
 * the reward counters are refreshed from the dungeon model and the skill instruction is cleared.
 * The speed button cycles through the view's speed table and writes the multiplier to the battle
 * timer. Each frame Update redraws the countdown and the damage-cap bar from the battle model.
 */
using System;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.settings.model;
using mastermind.core.util;
using mastermind.hol.battlesim.model;
using strange.extensions.mediation.impl;

namespace mastermind.hol.battle.view
{
    public class BattleHudMediator : Mediator
    {
        // Strange lifecycle

        [Inject]
        public BattleHudView View { get; set; }

        [Inject]
        public SkillSelectedSignal SkillSelectedSignal { get; set; }

        [Inject]
        public LeaderSelectedSignal LeaderSelectedSignal { get; set; }

        [Inject]
        public AutobattleSelectedSignal AutobattleSelectedSignal { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        [Inject]
        public IBattleTimer BattleTimer { get; set; }

        [Inject]
        public IBattleModel BattleModel { get; set; }

        [Inject]
        public mastermind.hol.battle.model.IDungeonModel DungeonModel { get; set; }

        /// <summary>
        /// Each listener added here is removed in OnRemove, so no handler outlives the mediator.
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();
            SkillSelectedSignal.AddListener(OnSkillSelected);
            LeaderSelectedSignal.AddListener(OnLeaderSelected);
            AutobattleSelectedSignal.AddListener(OnAutobattleSelected);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            SkillSelectedSignal.RemoveListener(OnSkillSelected);
            LeaderSelectedSignal.RemoveListener(OnLeaderSelected);
            AutobattleSelectedSignal.RemoveListener(OnAutobattleSelected);
        }

        protected override void OnActivate()
        {
            View.ResetRewards(DungeonModel);
            // Passing null makes the view clear and hide the skill instruction.
            OnSkillSelected(null);

            // Handlers are removed again in OnDeactivate; adding them without that removal would
            // stack duplicate calls on the next activation.
            EventDelegate.Add(View.PauseButton.onClick, OnPauseClick);
            EventDelegate.Add(View.SpeedButton.onClick, OnSpeedButtonClick);

            // The debug flag hides every direct child of the HUD except those that carry a
            // BattleSkillsView, leaving only the skill buttons; deeper children are not checked.
            if (BattleDebugSettings.Instance.Flags.Has(BattleDebugFlag.HideBattleUi))
            {
                var children = View.gameObject.transform;
                for (int i = 0; i < children.childCount; ++i)
                {
                    var child = children.GetChild(i);
                    if (child.gameObject.GetComponent<BattleSkillsView>() == null)
                    {
                        child.gameObject.SetActive(false);
                    }
                }
            }
        }

        protected override void OnDeactivate()
        {
            EventDelegate.Remove(View.PauseButton.onClick, OnPauseClick);
            EventDelegate.Remove(View.SpeedButton.onClick, OnSpeedButtonClick);
        }

        void OnSpeedButtonClick()
        {
            // Max is the count of speeds, so the step wraps: FourX is 2, 2 + 1 = 3, and 3 % 3 = 0
            // gives OneX.
            var newSpeed = (BattleHudView.BattleSpeeds)(((int)View.BattleSpeed + 1) % (int)BattleHudView.BattleSpeeds.Max);
            SetBattleSpeed(newSpeed);
        }

        /// <summary>
        /// Choosing a leader drops back to 1x and hides the speed button; OnAutobattleSelected can
        /// show it again.
        /// </summary>
        void OnLeaderSelected(IBattleCharacter obj)
        {
            SetBattleSpeed(BattleHudView.BattleSpeeds.OneX);
            View.SpeedButton.gameObject.SetActive(false); //should be false at first
        }

        /// <summary>
        /// Max has no entry in SpeedDefs, so only the three real speeds may be passed here.
        /// </summary>
        void SetBattleSpeed(BattleHudView.BattleSpeeds battleSpeed)
        {
            View.BattleSpeed = battleSpeed;
            View.SpeedButtonLabel.text = BattleHudView.SpeedDefs[battleSpeed].DisplayName;
            BattleTimer.TimeScale = BattleHudView.SpeedDefs[battleSpeed].Speed;
        }

        /// <summary>
        /// Hides the HUD, opens the pause popup and pauses the battle.
        /// </summary>
        private void OnPauseClick()
        {
            View.gameObject.SetActive(false);
            PopupManager.LoadPopup(Popups.PauseDungeon);
            BattleProxy.Instance.PauseBattle();
        }

        void OnSkillSelected(IBattleSkill selectedBattleSkill)
        {
            View.SetSkillInstruction(selectedBattleSkill, BattleModel);
        }

        void OnAutobattleSelected()
        {
            View.ShowSpeedUi();
        }

        protected void Update()
        {
            // Update countdown and damage cap
            if (BattleModel.TimeLimit > 0)
            {
                // Seconds left are rounded to whole seconds: a limit of 90 with 30.4 elapsed gives
                // 59.6, which rounds to 60, shown as one minute.
                var timeRemaining = new TimeSpan(0, 0, (int) Math.Round(BattleModel.TimeLimit - BattleTimer.Now.Elapsed));
                View.TimeRemainingLabel.text = mastermind.hol.gamedata.util.DateTimeFormatter.FormatTimeSpan(timeRemaining);
            }

            if (BattleModel.DamageCap > 0)
            {
                // The bar gets the raw ratio, which passes 1 once damage exceeds the cap; the
                // label clamps the shown damage, so cap 1000 with 1250 damage reads 1000/1000.
                View.DamageCapProgressBar.SetPercent(BattleModel.MonsterDamage / (float)BattleModel.DamageCap);
                View.DamageCapLabel.text = string.Format("{0}/{1}", (int)Math.Min(BattleModel.DamageCap, BattleModel.MonsterDamage), BattleModel.DamageCap);
            }
        }
    }
}
