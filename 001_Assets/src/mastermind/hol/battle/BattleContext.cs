/*
 * Sets up the battle scene's injection context: mapBindings creates the shared battle proxy,
 * timer, model and runner, binds scene views under named keys, maps views to mediators and wires
 * signals to commands, including ordered command chains for leaving a dungeon. Activate and
 * Deactivate attach and detach this context's handlers on the static proxy instance, and each
 * handler turns a proxy event into an injected signal. Pause and unpause handlers are attached
 * when the proxy reports a battle start and detached when it reports completion.
 */
using System;
using Assets.scripts.mastermind.hol.battle.view;
using Assets.scripts.mastermind.hol.battle.controller;
using Assets.scripts.mastermind.hol.common.commands;
using Assets.scripts.mastermind.hol.home;
using Assets.scripts.mastermind.hol.loader.view;
using Assets.scripts.mastermind.hol.nav.commands;
using Assets.scripts.mastermind.hol.util;
using mastermind.UI;
using mastermind.controller;
using mastermind.hol.battle.controller;
using mastermind.hol.battle.view;
using mastermind.hol.battlesim;
using mastermind.hol.battlesim.model;
using mastermind.hol.common;
using mastermind.hol.main;
using mastermind.core.util;
using mastermind.hol.nav;
using strange.extensions.context.api;
using strange.extensions.signal.impl;
using UnityEngine;

namespace mastermind.hol.battle
{
	public class BattleContext : BaseContext
	{
		/// <summary>
		/// Set by mapBindings only when a direct child named "BattleContainer" exists; otherwise it
		/// keeps whatever value it already held, which may be null.
		/// </summary>
		public static Transform BattleContainer;

		public BattleContext(MonoBehaviour contextView) : base(contextView)
		{
		}

		protected override void mapBindings()
		{
			// The base bindings are made first, and the battle bindings below are added on top of
			// them.
			base.mapBindings();

			// The configured time scale is clamped to at least 1, so a setting of 0 or -3 becomes
			// 1 while 4 stays 4.
			int gameTimescale = Math.Max(1, AppSettings.Instance.Settings.SimTimeScale);

			//setup the battle data
			BattleProxy.Instance = new BattleProxy();
			// The same proxy object is both the static Instance used by the event handlers below
			// and the injected IBattleProxy value.
			injectionBinder.Bind<IBattleProxy>().ToValue(BattleProxy.Instance);

			//set up the battle timer
			IBattleTimerImplementation battleTimerImplementation = UnityBattleTimer.Create(contextView.transform, true);
			IBattleTimer battleTimer = new BattleTimer(gameTimescale, battleTimerImplementation);
			injectionBinder.Bind<IBattleTimer>().ToValue(battleTimer);

			//set up the battle simulation
			IBattleModel battleModel = new BattleModel();
			injectionBinder.Bind<IBattleModel>().ToValue(battleModel);
			// The runner is bound cross-context, so an earlier battle context may have left a
			// binding behind; it is removed so the new runner replaces it.
			if (injectionBinder.GetBinding<BattleRunner>() != null)
			{
				injectionBinder.Unbind<BattleRunner>();
			}
			BattleRunner battleRunner = new BattleRunner();
			// CrossContext makes this runner resolvable from other contexts as well as this one.
			injectionBinder.Bind<BattleRunner>().ToValue(battleRunner).CrossContext();

			//controllers
			injectionBinder.Bind<IBattleGameController>().To<BattleGameController>().ToSingleton();

			//loading screen assets
			var battleLoadingView = contextView.GetComponentInChildren<BattleLoadingView>(true);
            // Passing true to GetComponentInChildren includes inactive objects, so hidden screens
            // are still found; a view that is absent is simply not bound, and consumers must ask
            // for each bound view by its BattleElement name.
            if (battleLoadingView != null)
            {
                injectionBinder.Bind<BattleLoadingView>().ToValue(battleLoadingView).ToName(BattleElement.BattleLoadingView);
            }
            var battleResumingView = contextView.GetComponentInChildren<BattleResumingView>(true);
            if (battleResumingView != null)
            {
                injectionBinder.Bind<BattleResumingView>().ToValue(battleResumingView).ToName(BattleElement.BattleResumingView);
            }
			var battleStartView = contextView.GetComponentInChildren<BattleStartView>(true);
            if (battleStartView != null)
            {
                injectionBinder.Bind<BattleStartView>().ToValue(battleStartView).ToName(BattleElement.BattleStartView);
            }
			var battleHudView = contextView.GetComponentInChildren<BattleHudView>(true);
            if (battleHudView != null)
            {
                injectionBinder.Bind<BattleHudView>().ToValue(battleHudView).ToName(BattleElement.BattleHudView);
            }

            // Transform.Find with a plain name looks only at direct children of the context view.
            var battleContainer = contextView.transform.Find("BattleContainer");
            if (battleContainer != null)
            {
                BattleContext.BattleContainer = battleContainer;
            }
			
			// The camera view is looked for on every enabled camera rather than under the context
			// view, and the first match wins.
			BattleCameraView battleCameraView = null;
			for (int i = 0; i < Camera.allCamerasCount; i++)
			{
				battleCameraView = Camera.allCameras[i].GetComponent<BattleCameraView>();
				if (battleCameraView != null)
				{
					break;
				}
			}
			if (battleCameraView != null)
			{
				injectionBinder.Bind<BattleCameraView>().ToValue(battleCameraView).ToName(BattleElement.BattleCameraView);
			}
			
			// Unlike the views above, no includeInactive flag is passed, so an inactive input VFX
			// view is not found and stays unbound.
			BattleInputVfxView battleInputVfxView = contextView.GetComponentInChildren<BattleInputVfxView>();
			if (battleInputVfxView != null)
			{
				injectionBinder.Bind<BattleInputVfxView>().ToValue(battleInputVfxView);
			}
			
			// Signals are singletons so that whoever dispatches and whoever listens share one
			// instance.
			injectionBinder.Bind<BattleConfigureSignal>().ToSingleton();
			injectionBinder.Bind<SimDungeonSignal>().ToSingleton();
			injectionBinder.Bind<LastCharacterDeathCompleteSignal>().ToSingleton();
			injectionBinder.Bind<RetreatDungeonToEquipmentSignal>().ToSingleton();
			injectionBinder.Bind<UnloadDungeonToEquipmentSignal>().ToSingleton();

			injectionBinder.Bind<TappedGameObjectsSignal>().ToSingleton();
			injectionBinder.Bind<AutoAttackTargetChangedSignal>().ToSingleton();
			injectionBinder.Bind<SetArenaBoundsSignal>().ToSingleton();

			injectionBinder.Bind<SkillTappedSignal>().ToSingleton();
			injectionBinder.Bind<SkillSelectedSignal>().ToSingleton();
			injectionBinder.Bind<SkillTargetedSignal>().ToSingleton();
			injectionBinder.Bind<SkillEnqueuedSignal>().ToSingleton();
			injectionBinder.Bind<CharacterDiedSignal>().ToSingleton();
			injectionBinder.Bind<LeaderSelectedSignal>().ToSingleton();
			injectionBinder.Bind<AutobattleSelectedSignal>().ToSingleton();
			injectionBinder.Bind<LeaderUnselectedSignal>().ToSingleton();
			injectionBinder.Bind<BattleReadySignal>().ToSingleton();
			injectionBinder.Bind<BattleStartSignal>().ToSingleton();
			injectionBinder.Bind<BattleStartedSignal>().ToSingleton();
			injectionBinder.Bind<BattleCompletedSignal>().ToSingleton();
			injectionBinder.Bind<BattlePausedSignal>().ToSingleton();
			// Only this signal and the runner are cross-context, which lets other contexts
			// dispatch an unload back into this one.
			injectionBinder.Bind<UnloadDungeonSignal>().ToSingleton().CrossContext();
			
			mediationBinder.Bind<BattleHudView>().To<BattleHudMediator>();
			mediationBinder.Bind<BattleStartView>().To<BattleStartMediator>();
			// A character view gets two mediators, one for behaviour and one for effects.
			mediationBinder.Bind<BattleCharacterView>()
				.To<BattleCharacterMediator>()
				.To<BattleCharacterFxMediator>();
			mediationBinder.Bind<BattleSkillView>().To<BattleSkillMediator>();
			mediationBinder.Bind<BattleSkillsView>().To<BattleSkillsMediator>();
			mediationBinder.Bind<BattleCameraView>().To<BattleCameraMediator>();
			mediationBinder.Bind<LoadingBarView>().To<LoadingBarMediator>();
			
			// StartSignal, fired when the context starts, kicks off the battle startup command.
			commandBinder.Bind<StartSignal>().To<BattleStartupCommand>();
			commandBinder.Bind<BattleReadySignal>().To<BattleReadyCommand>();
			commandBinder.Bind<BattleStartSignal>().To<BattleStartCommand>();
			commandBinder.Bind<BattleStartedSignal>().To<BattleStartedCommand>();
			commandBinder.Bind<BattlePausedSignal>().To<BattlePausedCommand>();
			commandBinder.Bind<PreloadDungeonSignal>().To<PreloadDungeonCommand>();
			commandBinder.Bind<BattleConfigureSignal>().To<BattleConfigureCommand>();
			commandBinder.Bind<SimDungeonSignal>().To<SimDungeonCommand>();
			commandBinder.Bind<BattleCompletedSignal>().To<BattleCompletedCommand>();
			commandBinder.Bind<ContinueDungeonSignal>().To<ContinueDungeonCommand>();
			commandBinder.Bind<CharacterDiedSignal>().To<MonsterRewardsVfxCommand>();
			
			// InSequence runs the commands one after another, each starting once the previous one
			// is done; the retreat path adds QuitDungeonCommand ahead of the same
			// unload-and-return chain used below.
			commandBinder.Bind<RetreatDungeonSignal>().To<QuitDungeonCommand>()
													  .To<UnloadDungeonCommand>()
													  .To<DungeonCompleteLoadFrontendCommand>()
													  .To<LoadNavCommand>()
													  .To<PlayUIMusicCommand>()
													  .InSequence();

			//for victories during tutorial which leads to reward scene
			commandBinder.Bind<UnloadDungeonSignal>().To<UnloadDungeonCommand>()
													  .To<DungeonCompleteLoadFrontendCommand>()
													  .To<LoadNavCommand>()
													  .To<PlayUIMusicCommand>()
													  .InSequence();
			
			// These equipment variants load home and deep-link to a suggested upgrade before the
			// nav, instead of loading the dungeon frontend.
			commandBinder.Bind<RetreatDungeonToEquipmentSignal>().To<QuitDungeonCommand>()
													  .To<UnloadDungeonCommand>()
													  .To<LoadHomeCommand>()
													  .To<DeepLinkSuggestedEquipmentUpgradeCommand>()
													  .To<LoadNavCommand>()
													  .To<PlayUIMusicCommand>()
													  .InSequence();

			commandBinder.Bind<UnloadDungeonToEquipmentSignal>().To<UnloadDungeonCommand>()
													  .To<LoadHomeCommand>()
													  .To<DeepLinkSuggestedEquipmentUpgradeCommand>()
													  .To<LoadNavCommand>()
													  .To<PlayUIMusicCommand>()
													  .InSequence();
		}

		/// <summary>
		/// Subscriptions are made after base activation and removed in Deactivate, so each
		/// activation must be paired with one deactivation to avoid duplicate dispatches.
		/// </summary>
		public override void Activate()
		{
			base.Activate();
			BattleProxy.Instance.OnBattleStarted += OnBattleStarted;
			BattleProxy.Instance.OnBattleCompleted += OnBattleCompleted;
			BattleProxy.Instance.OnLeaderSelected += OnLeaderSelected;
			BattleProxy.Instance.OnAutobattleSelected += OnAutobattleSelected;
		}

		public override void Deactivate()
		{
			base.Deactivate();
			BattleProxy.Instance.OnBattleStarted -= OnBattleStarted;
			BattleProxy.Instance.OnBattleCompleted -= OnBattleCompleted;
			BattleProxy.Instance.OnLeaderSelected -= OnLeaderSelected;
			BattleProxy.Instance.OnAutobattleSelected -= OnAutobattleSelected;
		}

		private void OnBattleStarted()
		{
			// Each started event adds one pause and one unpause subscription, and the matching
			// completed event removes one of each.
			BattleProxy.Instance.OnBattlePaused += OnBattlePaused;
			BattleProxy.Instance.OnBattleUnpaused += OnBattleUnpaused;
			injectionBinder.GetInstance<BattleStartedSignal>().Dispatch();
		}

		private void OnBattleCompleted()
		{
			BattleProxy.Instance.OnBattlePaused -= OnBattlePaused;
			BattleProxy.Instance.OnBattleUnpaused -= OnBattleUnpaused;
			injectionBinder.GetInstance<BattleCompletedSignal>().Dispatch();
		}

		private void OnBattlePaused()
		{
			injectionBinder.GetInstance<BattlePausedSignal>().Dispatch();
		}

		private void OnBattleUnpaused()
		{
			// Unpausing reuses BattleStartedSignal, so BattleStartedCommand runs both at the real
			// start and on every resume.
			injectionBinder.GetInstance<BattleStartedSignal>().Dispatch();
		}

		private void OnLeaderSelected(IBattleCharacter character)
		{
			// The selected character is passed through unchanged as the signal payload.
			injectionBinder.GetInstance<LeaderSelectedSignal>().Dispatch(character);
		}
		
		private void OnAutobattleSelected()
		{
			injectionBinder.GetInstance<AutobattleSelectedSignal>().Dispatch();
		}

		public override void OnRemove()
		{
			// Only the base removal runs here; proxy handlers are detached in Deactivate, not
			// here.
			base.OnRemove();
		}
	}
}
