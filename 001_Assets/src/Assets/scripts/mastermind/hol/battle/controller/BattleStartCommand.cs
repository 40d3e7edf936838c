/*
 * Strange IoC commands that take the player into a dungeon, then start, continue and finish its
 * battles. EnterDungeonCommand asks the game mode to enter on the server, stores that game mode on
 * the dungeon model and signals the battle scene to load. BattleStartCommand begins the simulation
 * through the battle proxy, first waiting for screen recording to report back when a replay is
 * wanted. BattleStartedCommand then shows the HUD, starts the music and hides the start view.
 * ContinueDungeonCommand asks the server to continue, then dismisses the reward popup and
 * dispatches BattleReady again.
 */
using strange.extensions.command.impl;
using mastermind.hol.battle.model;
using mastermind.hol.battlesim;
using mastermind.hol.battlesim.model;
using mastermind.hol.gamedata.models.property;
using Assets.scripts.mastermind.hol.battle.view;
using Assets.scripts.mastermind.hol.battle.model;
using Assets.scripts.mastermind.hol.common;
using mastermind.hol.battle;
using mastermind.hol.battle.controller;
using mastermind.hol.battle.view;
using mastermind.hol.common;
using mastermind.hol.main;
using Assets.scripts.mastermind.hol.replaykit;
using mastermind.core.util;
using mastermind.gamedata.util;

namespace Assets.scripts.mastermind.hol.battle.controller
{
	public class BattleStartCommand: Command
	{
        [Inject]
        public IDungeonModel DungeonModel { get; set; }

        [Inject]
        public BattleRunner BattleRunner { get; set; }

		public override void Execute()
		{
			// A start request that arrives while the battle timer is already running does nothing.
			if (this.BattleRunner.BattleTimer.IsRunning == false)
			{
        // Recording is tried only when replays are enabled globally, requested for this dungeon
        // and supported by the device; in every other case the battle starts at once.
        if (StaticGameProp.EnableBattleReplays && this.DungeonModel.RecordBattleReplay && MMReplayKitBridge.Instance.IsReplayKitAvailable())
        {
          // Retain keeps the command alive after Execute returns, because the battle start waits
          // for the recorder's callback, which releases it.
          this.Retain();
          Logger.LogServerWithType(ServerLogType.SystemInfo, "Replay Recording Started");
          MMReplayKitBridge.EventDispatcher += OnReplayKitEvent;
          MMReplayKitBridge.Instance.StartScreenRecording();
				}
				else
        {
          BattleProxy.Instance.StartBattle();
        }
			}
		}

    /// <summary>
    /// Handles the first recorder event only. Any event other than RecordingStarted turns replay
    /// recording off for the dungeon, but the battle starts either way.
    /// </summary>
    private void OnReplayKitEvent(MMReplayKitBridge.ReplayKitEvent e)
    {
      if (e != MMReplayKitBridge.ReplayKitEvent.RecordingStarted)
        this.DungeonModel.RecordBattleReplay = false;

      // Unsubscribing before starting stops a later recorder event from starting the battle a
      // second time.
      MMReplayKitBridge.EventDispatcher -= this.OnReplayKitEvent;
      BattleProxy.Instance.StartBattle();
      // Balances the Retain in Execute.
      this.Release();
    }
  }
	
	public class ContinueDungeonCommand: Command
	{
		[Inject]
		public BattleReadySignal BattleReadySignal { get; set; }
		
		[Inject]
		public BattleRunner BattleRunner { get; set; }

		[Inject]
		public IDungeonModel DungeonModel { get ; set; }

        [Inject]
        public IBattleGameController BattleGameController { get; set; }

      [Inject]
      public IPopupManager PopupManager { get; set; }

      public override void Execute()
		{
			// Retained until the server callback arrives; Release runs there whether or not the
			// call succeeded.
			this.Retain();
			this.DungeonModel.GameMode.ContinueDungeon(this.OnServerCallback, this.BattleRunner);
		}

		void OnServerCallback(bool success, System.Collections.Generic.List<global::mastermind.hol.gamedata.models.common.IRemoteModel> serverresultobjects, global::mastermind.gamedata.models.common.FlashInfo flashInfo)
		{
			// On failure nothing else happens: the reward popup stays open and BattleReady is not
			// dispatched.
			if (success)
			{
        this.PopupManager.DismissPopup<mastermind.hol.popups.reward.RewardPopupView>();
				BattleProxy.Instance.ContinueDungeon();
				this.BattleReadySignal.Dispatch();
            }
			this.Release();
		}
	}
	
	public class DungeonCompleteLoadFrontendCommand: Command
	{
		[Inject]
		public IGameMode GameMode { get; set; }
		
		public override void Execute()
		{
            this.GameMode.DungeonCompleteLoadFrontend();
		}
	}
	
	public class EnterDungeonCommand: Command
	{
		[Inject]
		public IGameMode GameMode { get; set; }
		
		[Inject]
		public LoadBattleSceneSignal LoadBattleSceneSignal { get; set; }
		
		[Inject]
		public EnterDungeonFailedSignal EnterDungeonFailedSignal { get; set; }

        [Inject]
        public IDungeonModel DungeonModel { get; set; }

		public override void Execute()
		{
			// Kept alive until the enter-dungeon server call answers.
			this.Retain();
			this.GameMode.EnterDungeon(this.OnEnterDungeonComplete);
		}
		
		private void OnEnterDungeonComplete(bool success, System.Collections.Generic.List<global::mastermind.hol.gamedata.models.common.IRemoteModel> serverResultObjects, global::mastermind.gamedata.models.common.FlashInfo flashInfo)
        {
            // On success the game mode is put on the dungeon model before the scene load is
            // signalled, because ContinueDungeonCommand and BattleStartedCommand read it from
            // there.
            if (success)
            {
                // load the battle scene
                this.DungeonModel.GameMode = GameMode;
                this.LoadBattleSceneSignal.Dispatch();
            }
            else
            {
                // flow control for the failure case
                Logger.Error("EnterDungeonServerCommand failed!");
                EnterDungeonFailedSignal.Dispatch();
            }

			this.Release();
		}
	}

	public class BattleStartupCommand : Command
	{
		[Inject]
		public IAssetLoader AssetLoader { get; set; }
        
		public override void Execute()
		{
			// Gives the sound manager the battle proxy singleton.
			SfxManager.InitBattleProxy(BattleProxy.Instance);
        }
    }

    internal class BattleStartedCommand : Command
    {
        [Inject]
        public BattleRunner BattleRunner { get; set; }

        [Inject(BattleElement.BattleStartView)]
        public BattleStartView BattleStartView { get; set; }

        [Inject(BattleElement.BattleHudView)]
        public BattleHudView BattleHudView { get; set; }

        [Inject]
        public IBattleGameController BattleGameController { get; set; }

        [Inject]
        public Assets.scripts.mastermind.hol.tutorial.ITutorialController TutorialController { get; set; }

        [Inject]
        public IDungeonModel DungeonModel { get; set; }

        /// <summary>
        /// Runs once the battle has begun. It re-enables input, fills the HUD from the runner and
        /// the game mode, shows it with the pause button on and starts the battle music.
        /// </summary>
        public override void Execute()
        {
            BattleGameController.InputEnabled = true;
            this.BattleHudView.Populate(this.BattleRunner, this.DungeonModel.GameMode);
            BattleHudView.gameObject.SetActive(true);
            BattleHudView.EnablePauseButton();
            SfxManager.PlayMusic(StaticGameProp.BattleMusicSfx);

            // An active tutorial takes the pause button away again, so the button is enabled first
            // and disabled afterwards only in that case.
            if (this.TutorialController.HasActiveTutorial) {
                BattleHudView.DisablePauseButton();
            }

            // Passes the autobattle flag when hiding the start view, the same way
            // BattleReadyCommand's coroutine does.
            BattleStartView.Hide(BattleRunner.BattleModel.IsAutobattling);
        }
    }
}
