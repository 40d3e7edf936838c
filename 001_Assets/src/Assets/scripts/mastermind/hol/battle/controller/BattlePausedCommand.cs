/*
 * Strange IoC command whose injected properties give it the battle runner, the popup manager and
 * the HUD view registered under the BattleHudView key; the injector fills all three before Execute
 * is called.
 */
using strange.extensions.command.impl;
using mastermind.hol.battlesim.model;
using mastermind.hol.battlesim;
using mastermind.hol.battle.view;
using mastermind.hol.battle;
using Assets.scripts.mastermind.hol.common;

namespace Assets.scripts.mastermind.hol.battle.controller
{
    public class BattlePausedCommand: Command
    {
        [Inject]
        public BattleRunner BattleRunner { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        [Inject(BattleElement.BattleHudView)]
        public BattleHudView BattleHudView { get; set; }

        public override void Execute()
        {
        }
    }
}
