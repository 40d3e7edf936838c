/*
 * Sets up the battle screen when a battle is ready. It turns tap input back on, then branches on
 * the battle model. If the last battle ended in victory or defeat, the next battle starts straight
 * away. Otherwise the start view is shown with the battle runner, the dungeon and the current time
 * scale, in one mode when no player character is selected yet and in another when one is. When
 * autobattle is on and the battle has not ended, a coroutine starts the battle after a configured
 * delay without waiting for a tap.
 */
using mastermind.hol.battle.controller;
using mastermind.hol.battlesim.model;
using strange.extensions.command.impl;
using mastermind.hol.battle.view;
using mastermind.hol.battle;
using Assets.scripts.mastermind.hol.battle.view;
using System.Collections.Generic;
using mastermind.hol.battlesim;
using mastermind.hol.battle.model;
using mastermind.hol.gamedata.models.property;
using mastermind.gamedata.util;
using System.Collections;

namespace Assets.scripts.mastermind.hol.battle.controller
{
    public class BattleReadyCommand : Command
    {
        [Inject]
        public IBattleGameController BattleGameController { get; set; }

        [Inject]
        public IBattleModel BattleModel { get; set; }

        [Inject]
        public BattleRunner BattleRunner { get; set; }

        [Inject]
        public IDungeonModel DungeonModel { get; set; }

        [Inject(BattleElement.BattleStartView)]
        public BattleStartView BattleStartView { get; set; }

        [Inject(BattleElement.BattleHudView)]
        public BattleHudView BattleHudView { get; set; }
        
        public override void Execute()
        {
            BattleGameController.InputEnabled = true;

            // A finished battle skips the start view entirely and begins the next run through the
            // battle proxy.
            if (BattleModel.IsVictory || BattleModel.IsDefeat)
            {
                BattleProxy.Instance.StartBattle();
            }
            else if(BattleModel.SelectedPlayerCharacter == null)
            {
                // With no leader picked, the HUD stays hidden while the start view waits for the
                // player to choose a hero.
                BattleHudView.gameObject.SetActive(false);
                this.BattleStartView.Show(this.BattleRunner, this.DungeonModel, BattleRunner.BattleTimer.TimeScale, false, false);
            }
            else
            {
                this.BattleStartView.Show(this.BattleRunner, this.DungeonModel, BattleRunner.BattleTimer.TimeScale, true, false);
            }

            if (BattleModel.IsAutobattling && !(BattleModel.IsVictory || BattleModel.IsDefeat))
            {
                ThreadHelper.Instance.StartCoroutine(ResumeAutoBattle());
            }
        }

        /// <summary>
        /// Runs after Execute has returned, so IsAutobattling is read again when the start view is
        /// hidden.
        /// </summary>
        IEnumerator ResumeAutoBattle() {
            yield return new UnityEngine.WaitForSeconds(StaticGameProp.AutoBattleStartDelaySeconds);
            BattleStartView.Hide(this.BattleModel.IsAutobattling);
            BattleProxy.Instance.StartBattle();
        }
    }
}
