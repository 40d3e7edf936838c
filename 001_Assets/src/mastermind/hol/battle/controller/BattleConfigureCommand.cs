/*
 * Loads the configuration for the current battle through BattleProxy and, once it arrives, either
 * retreats from the dungeon on failure or swaps the loading view for the battle. On success the
 * HUD is populated and left hidden, input is enabled, the profiling run for the configure step is
 * closed, and BattleReadySignal announces that the battle is ready. The command retains itself
 * because the load is asynchronous and releases at the end of the callback for both outcomes.
 */
using System;
using System.Linq;
using Assets.scripts.mastermind.hol.battle.model;
using Assets.scripts.mastermind.hol.battle.view;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.util;
using mastermind.core.util;
using mastermind.hol.battlesim;
using mastermind.hol.battlesim.model;
using mastermind.hol.battle.model;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.main;
using mastermind.hol.util;
using strange.extensions.command.impl;
using UnityEngine;

namespace mastermind.hol.battle.controller
{
    public class BattleConfigureCommand : Command
    {
        [Inject]
        public BattleRunner BattleRunner { get; set; }

        [Inject(BattleElement.BattleLoadingView)]
        public Assets.scripts.mastermind.hol.battle.view.BattleLoadingView BattleLoadingView { get; set; }

        [Inject(BattleElement.BattleStartView)]
        public Assets.scripts.mastermind.hol.battle.view.BattleStartView BattleStartView { get; set; }

        [Inject(BattleElement.BattleHudView)]
        public view.BattleHudView BattleHudView { get; set; }

        [Inject]
        public BattleReadySignal BattleReadySignal { get; set; }

        [Inject]
        public IBattleGameController BattleGameController { get; set; }

        [Inject]
        public IDungeonModel DungeonModel { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        [Inject]
        public LoadingProgressSignal LoadingProgressSignal { get; set; }

        [Inject]
        public RetreatDungeonSignal RetreatDungeonSignal { get; set; }

        public override void Execute()
        {
            Retain();

            // Profiling opens here and is completed only on the success branch, so a failed load
            // leaves this metric unfinished.
            ProfilingUtil.StartServer(ProfilingMetric.ConfigureBattle, "ConfigureBattleCommand start");
            ProfilingUtil.MarkMemoryUsageServer(ProfilingMetric.ConfigureBattle, "ConfigureBattleCommand start");

            BattleProxy.Instance.LoadBattleConfig((characters, success) =>
            {
                // Progress is reported before the success check, so the loading sequence advances
                // even when the load fails.
                LoadingProgressSignal.Dispatch( LoadingSequence.BattleModelReady );

                if( !success )
                {
                    RetreatDungeonSignal.Dispatch( DungeonModel.GameMode, new QuitDungeonParams(true, BattleRunner) );
                }
                else
                {
                    BattleLoadingView.gameObject.SetActive(false);
                    // The HUD is filled with the runner and game mode here but deactivated right
                    // after; this command never shows it.
                    BattleHudView.Populate(BattleRunner, DungeonModel.GameMode);
                    BattleHudView.gameObject.SetActive(false);
                    BattleGameController.InputEnabled = true;

                    string completeText = string.Format("ConfigureBattleCommand : Dungeon.StaticId={0} : TimeEntered={1} : CurrentBattleIndex={2} : for {3} battle characters complete",
                                                DungeonModel.GameMode.StaticDungeon.Id, BattleRunner.TimeEntered, BattleRunner.CurrentBattleIndex, characters.Count);

                    ProfilingUtil.MarkMemoryUsageServer(ProfilingMetric.ConfigureBattle, completeText);
                    ProfilingUtil.CompleteServer(ProfilingMetric.ConfigureBattle, completeText, "default");

                    //Dispatching this should pop the funnel view off the stack and go hide the loading screen
                    BattleReadySignal.Dispatch();
                }

                // Release sits outside both branches so it runs once for either outcome.
                Release();
            });
        }
    }
}
