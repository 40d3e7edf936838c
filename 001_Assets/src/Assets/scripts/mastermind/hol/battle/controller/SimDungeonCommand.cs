/*
 * Catches up a resumed dungeon by running its battles at an accelerated time scale, then hands
 * control back to the player. A static table maps each state to an OnInit action and a set of
 * transition predicates. The RunBattle coroutine polls the current state's predicates once per
 * frame, takes the first one that holds, and ChangeState runs the new state's OnInit. The usual
 * path is InitBattleSim, ConfigureBattle, ConfigureBattleComplete, SimBattle and BattleComplete,
 * looping back to ConfigureBattle for each further battle, then SimCompletePassToUser and Exit.
 * Execute retains the command and subscribes to BattleReadySignal, and Release unsubscribes once
 * Exit is reached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.scripts.mastermind.hol.battle.model;
using Assets.scripts.mastermind.hol.battle.view;
using mastermind.core.util;
using mastermind.gamedata.util;
using mastermind.hol.battle;
using mastermind.hol.battlesim;
using mastermind.hol.battlesim.model;
using mastermind.hol.battle.model;
using mastermind.hol.battle.view;
using strange.extensions.command.impl;

namespace Assets.scripts.mastermind.hol.battle.controller {
    class SimDungeonCommand : Command {
        private SimDungeonStates _state;
        /// <summary>
        /// Set by OnBattleReady when BattleReadySignal fires. ConfigureBattle waits on it, and it
        /// is cleared in InitBattleSim and ConfigureBattleComplete so that each battle needs a
        /// fresh ready signal.
        /// </summary>
        private bool _isBattleReady;

        /// <summary>
        /// The table is static and shared, and each lambda receives the command instance. Where a
        /// state lists several transitions, the specific check is placed before the always-true
        /// fallback.
        /// </summary>
        private static Dictionary<SimDungeonStates, SimDungeonStateDef> _stateMachine = new Dictionary<SimDungeonStates, SimDungeonStateDef> {
            {
                SimDungeonStates.None, new SimDungeonStateDef {
                    OnInit = self => { },
                    Transitions = new Dictionary<SimDungeonStates, Func<SimDungeonCommand, bool>> {
                        {SimDungeonStates.InitBattleSim, self => true}
                    }
                }
            },
            {
                SimDungeonStates.InitBattleSim, new SimDungeonStateDef {
                    OnInit = self => {
                        // Shows the resuming view in place of the loading view, and caps the timer
                        // at the tick count of the recorded dungeon input.
                        self.BattleResumingView.gameObject.SetActive(true);
                        self.BattleLoadingView.gameObject.SetActive(false);
                        self.BattleTimer.TickMax = self.BattleRunner.DungeonUserInput.TickMax;
                        self._isBattleReady = false;
                        // The configure request is answered by BattleReadySignal, which is what
                        // lets ConfigureBattle advance.
                        self.BattleConfigureSignal.Dispatch();
                    },
                    Transitions = new Dictionary<SimDungeonStates, Func<SimDungeonCommand, bool>> {
                        {SimDungeonStates.ConfigureBattle, self => { return true; }},
                    }
                }
            },
            {
                SimDungeonStates.ConfigureBattle, new SimDungeonStateDef {
                    OnInit = self => { },
                    Transitions = new Dictionary<SimDungeonStates, Func<SimDungeonCommand, bool>> {
                        {SimDungeonStates.ConfigureBattleComplete, self => { return self._isBattleReady; }}
                    }
                }
            },
            {
                SimDungeonStates.ConfigureBattleComplete, new SimDungeonStateDef {
                    OnInit = self => { 
                        // If the validation input already spans the full recorded tick count, the
                        // next transition skips straight to handing over; otherwise the battle is
                        // simulated.
                        self._isBattleReady = false;
                    },
                    Transitions = new Dictionary<SimDungeonStates, Func<SimDungeonCommand, bool>> {
                        {SimDungeonStates.SimCompletePassToUser, self => { return self.BattleRunner.ValidationModel.DungeonUserInput.TickMax == self.BattleRunner.DungeonUserInput.TickMax; }},
                        {SimDungeonStates.SimBattle, self => { return true; }}
                    }
                }
            },
            {
                SimDungeonStates.SimBattle, new SimDungeonStateDef {
                    OnInit = self =>  {
                        self.BattleTimer.TimeScale = self.SimDungeonConfig.TimeScale;
                        self.BattleHudView.gameObject.SetActive(true);
                        // SimBattle leaves once the validation input is within one tick of the
                        // recorded maximum (for a TickMax of 500, at 499 or more), or once the
                        // current battle reports complete.
                        BattleProxy.Instance.StartBattle();
                    },
                    Transitions = new Dictionary<SimDungeonStates, Func<SimDungeonCommand, bool>> {
                        {SimDungeonStates.SimCompletePassToUser, self => { return self.BattleRunner.ValidationModel.DungeonUserInput.TickMax >= self.BattleRunner.DungeonUserInput.TickMax - 1; }},
                        {SimDungeonStates.BattleComplete, self => { return self.BattleRunner.CurrentBattleRunnerInfo.complete; }}
                    }
                }
            },
            {
                SimDungeonStates.BattleComplete, new SimDungeonStateDef {
                    OnInit = self => {  },
                    Transitions = new Dictionary<SimDungeonStates, Func<SimDungeonCommand, bool>> {
                        {SimDungeonStates.SimCompletePassToUser, self => { return self.BattleRunner.CurrentBattleIndex == self.BattleRunner.BattleConfigs.Count - 1; }},
                        {SimDungeonStates.ConfigureBattle, self => { return true; }}
                    }
                }
            },
            {
                SimDungeonStates.SimCompletePassToUser, new SimDungeonStateDef {
                    OnInit = self => {
                        // Reached from SimBattle, or from BattleComplete once CurrentBattleIndex
                        // is the last config (for example index 2 of 3 configs); otherwise
                        // BattleComplete returns to ConfigureBattle. Stops the fast run, restores
                        // normal speed, hides the simulation views and resumes the dungeon for the
                        // player.
                        self.BattleTimer.StopTimer();
                        self.BattleTimer.TimeScale = 1;
                        self.BattleLoadingView.gameObject.SetActive(false);
                        self.BattleHudView.gameObject.SetActive(false);
                        BattleProxy.Instance.ResumeDungeon();
                        self.BattleReadySignal.Dispatch();
                    },
                    Transitions = new Dictionary<SimDungeonStates, Func<SimDungeonCommand, bool>> {
                        {SimDungeonStates.Exit, self => { return true; }},
                    }
                }
            },
            {
                SimDungeonStates.Exit,  new SimDungeonStateDef {
                    OnInit = self => { 
                        self.BattleResumingView.gameObject.SetActive(false);
                        // Removes the tick cap set in InitBattleSim. Exit has no transitions, so
                        // RunBattle's loop ends after this.
                        self.BattleTimer.TickMax = int.MaxValue;
                        self.BattleTimer.TimeScale = 1;
                    },
                    Transitions = new Dictionary<SimDungeonStates, Func<SimDungeonCommand, bool>> {}
                }
            }
        };

        [Inject]
        public SimDungeonConfig SimDungeonConfig { get; set; }

        [Inject]
        public BattleReadySignal BattleReadySignal { get; set; }

        [Inject]
        public BattleRunner BattleRunner { get; set; }

        [Inject]
        public IBattleTimer BattleTimer { get; set; }

        [Inject]
        public IDungeonModel DungeonModel { get; set; }

        [Inject]
        public BattleConfigureSignal BattleConfigureSignal { get; set; }

        /// <summary>
        /// These views are resolved through named bindings keyed by BattleElement values.
        /// </summary>
        [Inject(BattleElement.BattleLoadingView)]
        public BattleLoadingView BattleLoadingView { get; set; }

        [Inject(BattleElement.BattleResumingView)]
        public BattleResumingView BattleResumingView { get; set; }

        [Inject(BattleElement.BattleStartView)]
        public BattleStartView BattleStartView { get; set; }

        [Inject(BattleElement.BattleHudView)]
        public BattleHudView BattleHudView { get; set; }

        public override void Execute() {
            // Retain keeps the command alive across frames until RunBattle calls Release on
            // reaching Exit.
            Retain();
            BattleReadySignal.AddListener(OnBattleReady);
            ThreadHelper.Instance.StartCoroutine(RunBattle());
        }

        /// <summary>
        /// Also drops the BattleReadySignal listener added in Execute.
        /// </summary>
        public override void Release() {
            base.Release();
            BattleReadySignal.RemoveListener(OnBattleReady);
        }

        void OnBattleReady() {
            _isBattleReady = true;
        }

        /// <summary>
        /// Switching to the current state does nothing, so OnInit runs only on a real change of
        /// state.
        /// </summary>
        void ChangeState(SimDungeonStates newState) {
            if (_state != newState) {
                Logger.Log("TRANSITIONING FROM " + _state + " To " + newState);
                _state = newState;
                _stateMachine[_state].OnInit.Invoke(this);
            }
        }

        /// <summary>
        /// Takes at most one transition per frame, and yields a frame even when no predicate holds.
        /// </summary>
        IEnumerator RunBattle() {
            Logger.Log("ENTERING RUN BATTLE SIM");
            while (_state != SimDungeonStates.Exit) {
                foreach (KeyValuePair<SimDungeonStates, Func<SimDungeonCommand, bool>> kvPair in _stateMachine[_state].Transitions) {
                    if (kvPair.Value(this)) {
                        ChangeState(kvPair.Key);
                        break;
                    }
                }

                yield return 0;
            }

            Logger.Log("EXITING RUN BATTLE SIM");
            Release();
        }
    }
}
