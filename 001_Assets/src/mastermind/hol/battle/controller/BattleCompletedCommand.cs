/*
 * Runs the end-of-battle sequence: it freezes input and the HUD, waits for the final character
 * death (or a timeout) plus a short linger, stops the battle, and then picks what comes next. A
 * victory with battles left reconfigures the next battle, while a final victory or an undecided
 * result finishes the dungeon on the server. A defeat either shows the defeat reward popup, when
 * the mode allows continuing, or quits the dungeon on the server. Server replies arrive in
 * OnFinishDungeonComplete and popup choices in OnRewardPopupClosed, which turns the close action
 * into a navigation signal. The command is retained for the whole asynchronous flow and released
 * on whichever branch ends it.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.scripts.mastermind.hol.battle.model;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.popups.reward;
using Assets.scripts.mastermind.hol.util;
using mastermind.core.util;
using mastermind.gamedata.models.common;
using mastermind.gamedata.util;
using mastermind.hol.battlesim;
using mastermind.hol.battlesim.model;
using mastermind.hol.battle.model;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.net;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.main;
using mastermind.hol.util;
using strange.extensions.command.impl;
using UnityEngine;

namespace mastermind.hol.battle.controller
{
    public class BattleCompletedCommand : Command
    {
        /// <summary>
        /// Holds the server command returned by FinishDungeon or QuitDungeon so that a failed reply
        /// can tell a server Error, which triggers a retreat, from other failures.
        /// </summary>
        private JSONServerCommand _finishServerCommand;
        /// <summary>
        /// Set by the first OnLingerComplete run; both the death timeout and the linger coroutine
        /// can reach OnLingerComplete, and this flag lets only the first one act.
        /// </summary>
        private bool _lingerComplete;
        /// <summary>
        /// Kept so OnLastCharacterDeath can stop the timeout when the death signal arrives first.
        /// </summary>
        private IEnumerator _deathTimeoutCoroutine;

        [Inject]
        public BattleRunner BattleRunner { get; set; }

        [Inject]
        public IBattleModel BattleModel { get; set; }

        [Inject]
        public LastCharacterDeathCompleteSignal LastCharacterDeathCompleteSignal { get; set; }

        [Inject]
        public LeaderSelectedSignal LeaderSelectedSignal { get; set; }

        [Inject]
        public IRemoteDataModel RemoteDataModel { get; set; }

        [Inject]
        public IDungeonModel DungeonModel { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        [Inject]
        public IBattleGameController BattleGameController { get; set; }

        [Inject]
        public IBattleTimer BattleTimer { get; set; }

        [Inject(BattleElement.BattleHudView)]
        public view.BattleHudView BattleHudView { get; set; }

        [Inject(BattleElement.BattleStartView)]
        public Assets.scripts.mastermind.hol.battle.view.BattleStartView BattleStartView { get; set; }

        [Inject]
        public RewardPopupClosedSignal RewardPopupClosedSignal { get; set; }

        [Inject]
        public ContinueDungeonSignal ContinueDungeonSignal { get; set; }

        [Inject]
        public RetreatDungeonSignal RetreatDungeonSignal { get; set; }

        [Inject]
        public UnloadDungeonSignal UnloadDungeonSignal { get; set; }

        [Inject]
        public RetreatDungeonToEquipmentSignal RetreatDungeonToEquipmentSignal { get; set; }

        [Inject]
        public UnloadDungeonToEquipmentSignal UnloadDungeonToEquipmentSignal { get; set; }

        [Inject]
        public BattleConfigureSignal BattleConfigureSignal { get; set; }

        [Inject]
        public IQualitySettingsManager QualitySettingsManager { get; set; }

        public override void Execute()
        {
            // Retain keeps this command alive after Execute returns; each path below ends in a
            // Release call, made either directly or from a server or popup callback.
            Retain();

            DungeonModel.WonLastMatch = BattleModel.IsVictory;

            if (BattleModel.SelectedPlayerCharacter != null)
            {
                BattleModel.SelectedPlayerCharacter.IsSelected = false;
            }

            // Input and pause are shut off before anything else so the player cannot act while the
            // end-of-battle sequence runs.
            BattleGameController.InputEnabled = false;
            BattleHudView.DisablePauseButton();
            BattleStartView.Hide( false );
            BattleRunner.GetPvpDamage();
            BattleRunner.GetDefenderHeroes();

            // On a victory or defeat the command waits for the last-death signal, with a timeout
            // as a fallback; whichever fires first moves on and cancels the other. Any other
            // outcome goes straight to OnLingerComplete with no wait.
            if (BattleModel.IsVictory || BattleModel.IsDefeat)
            {
                LastCharacterDeathCompleteSignal.AddListener(OnLastCharacterDeath);
                _deathTimeoutCoroutine = WaitForCharacterDeathTimeoutCoroutine();
                ThreadHelper.Instance.StartCoroutine(_deathTimeoutCoroutine);
            }
            else
            {
                OnLingerComplete();
            }
        }

        private IEnumerator WaitForCharacterDeathTimeoutCoroutine()
        {
            // If no death signal arrives in time, the listener is removed and the linger delay is
            // skipped entirely.
            yield return new WaitForSeconds(StaticGameProp.WaitForCharacterDeathTimeoutSeconds);
            LastCharacterDeathCompleteSignal.RemoveListener(OnLastCharacterDeath);
            OnLingerComplete();
        }

        private void OnLastCharacterDeath(IBattleCharacter lastDead)
        {
            // Removing the listener first keeps a repeated signal from starting a second linger.
            LastCharacterDeathCompleteSignal.RemoveListener(OnLastCharacterDeath);
            if (_deathTimeoutCoroutine != null)
            {
                ThreadHelper.Instance.StopCoroutine(_deathTimeoutCoroutine);
            }
            ThreadHelper.Instance.StartCoroutine(LingerCoroutine());
        }

        private IEnumerator LingerCoroutine()
        {
            // The linger is divided by the battle time scale, so with 2 seconds configured and a
            // TimeScale of 2 the wait is 1 second.
            yield return new WaitForSeconds(StaticGameProp.BattleCompleteLingerSeconds / BattleTimer.TimeScale);
            OnLingerComplete();
        }

        private void OnLingerComplete()
        {
            if (!_lingerComplete)
            {
                BattleProxy.Instance.StopBattle();

                _lingerComplete = true;

                // More battles remain when the index is below NumBattles - 1: with NumBattles 3,
                // indexes 0 and 1 configure the next battle and release, while index 2 falls
                // through to finish the dungeon.
                if(BattleRunner.BattleModel.IsVictory && BattleRunner.CurrentBattleIndex < (BattleRunner.NumBattles - 1))
                {
                    BattleConfigureSignal.Dispatch();
                    Release();
                }
                else if (!BattleModel.IsDefeat)
                {
                    // Force framerate to normal ui rate to ensure timeout rewards are disabled
                    Application.targetFrameRate = QualitySettingsManager.UiTargetFrameRate();

                    // Reached on a final victory or on an outcome that is neither victory nor
                    // defeat; the server reply comes back in OnFinishDungeonComplete, which
                    // decides when to release.
                    _finishServerCommand = DungeonModel.GameMode.FinishDungeon(OnFinishDungeonComplete, BattleRunner, BattleModel.IsVictory, MMBridge.Instance.GetBundleVersion());
                }
                else
                {
                    // Force framerate to normal ui rate to ensure timeout rewards are disabled
                    Application.targetFrameRate = QualitySettingsManager.UiTargetFrameRate();

                    SfxManager.Play(DungeonModel.GameMode.LoseSfxId, false);
                
                    // When continuing is allowed, release waits for the defeat popup's close
                    // action; otherwise the dungeon is quit on the server and the same completion
                    // callback handles the reply.
                    if (DungeonModel.GameMode.CanContinueBattle)
                    {
                        // Don't retreat to normal view until they close the popup...need them back in the battle view if they pick continue
                        RewardPopupClosedSignal.AddListener(OnRewardPopupClosed);

                        RewardPopupView view = PopupManager.LoadPopup<RewardPopupView>(Assets.scripts.mastermind.hol.common.Popups.Reward, false);
                        view.ShowDefeat(DungeonModel.GameMode);
                    }
                    else
                    {
                        _finishServerCommand = DungeonModel.GameMode.QuitDungeon(OnFinishDungeonComplete, new QuitDungeonParams(true, BattleRunner));
                    }
                }
            }
        }

        private void OnFinishDungeonComplete(bool success, List<IRemoteModel> serverresultobjects, FlashInfo flashInfo)
        {
            // On success the win sound and UI music play, then the flow either waits for the popup
            // close or treats it as an immediate Close, which unloads the dungeon and releases.
            if (success)
            {
                SfxManager.Play(DungeonModel.GameMode.WinSfxId, false);
                SfxManager.PlayMusic(StaticGameProp.UiMusicSfx, false);

                if (flashInfo != null && flashInfo.RewardPopupWasShownHack)
                {
                    // leaderboard or raid said they showed the reward popup
                    //    don't retreat to normal view until they close the popup
                    RewardPopupClosedSignal.AddListener(OnRewardPopupClosed);
                }
                else
                {
                    // nobody showed the reward popup, so just close it and retreat
                    OnRewardPopupClosed( RewardPopupCloseAction.Close );
                }
            }
            else
            {
                // A failure retreats only when the stored server command reports an Error status;
                // any other failure just releases the command.
                if (_finishServerCommand.ServerCommandStatus == ServerCommandStatus.Error)
                {
                    RetreatDungeonSignal.Dispatch(DungeonModel.GameMode, new QuitDungeonParams(true, BattleRunner) );
                }

                Release();
            }
        }

        private void OnRewardPopupClosed(RewardPopupCloseAction closeAction)
        {
            // Each close action maps to one navigation signal; an unrecognised action is logged,
            // and the command is still released below.
            RewardPopupClosedSignal.RemoveListener(OnRewardPopupClosed);

            if (closeAction == RewardPopupCloseAction.Close)
            {
                UnloadDungeonSignal.Dispatch(DungeonModel.GameMode);
            }
            else if (closeAction == RewardPopupCloseAction.Continue)
            {
                ContinueDungeonSignal.Dispatch();
            }
            else if (closeAction == RewardPopupCloseAction.Quit)
            {
                RetreatDungeonSignal.Dispatch(DungeonModel.GameMode, new QuitDungeonParams(true, BattleRunner));
            }
            else if (closeAction == RewardPopupCloseAction.UpgradeFromQuit)
            {
                RetreatDungeonToEquipmentSignal.Dispatch(DungeonModel.GameMode, new QuitDungeonParams(true, BattleRunner));
            }
            else if (closeAction == RewardPopupCloseAction.UpgradeFromClose)
            {
                UnloadDungeonToEquipmentSignal.Dispatch(DungeonModel.GameMode, new QuitDungeonParams(true, BattleRunner));
            }
            else
            {
                Logger.Error("Unknown close action [{0}]", closeAction);
            }

            Release();
        }
    }
}
