/*
 * Sets up the StrangeIoC wiring for the game's contexts: which shared objects, signals, view
 * mediators and signal-driven commands each context knows about. When a context maps its bindings,
 * the parent class's bindings are applied first. Then, only for the first context created, it
 * builds the app-wide models, loaders and managers, binds them and many signals as cross-context
 * singletons, and maps popup views to mediators and signals to commands. Every context, first or
 * later, then maps the HUD widget views to their mediators. Later contexts reach the shared
 * objects and signals through the first context's cross-context bindings, so the first context has
 * to finish mapping before they resolve them.
 */
using UnityEngine;
using mastermind.hol.gamedata.models;
using Assets.scripts.mastermind.hol.gamecenter;
using Assets.scripts.mastermind.hol.gamecenter.view;
using Assets.scripts.mastermind.hol.gamecenter.controller;
using mastermind.hol.net;
using mastermind.hol.store;
using mastermind.hol.battle.model;
using mastermind.hol.battlesim;
using mastermind.hol.battlesim.model;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.common.commands;
using strange.extensions.injector.api;
using Assets.scripts.mastermind.hol.bg;
using mastermind.hol.popups;
using Assets.scripts.mastermind.hol.popups;
using Assets.scripts.mastermind.hol.popups.reward;
using Assets.scripts.mastermind.hol.popups.commands;
using mastermind.hol.battle;
using mastermind.hol.battle.controller;
using Assets.scripts.mastermind.hol.battle.controller;
using mastermind.hol.common;
using mastermind.hol.town;
using Assets.scripts.mastermind.hol.guild;
using Assets.scripts.mastermind.hol.guild.commands;
using Assets.scripts.mastermind.hol.iap;
using Assets.scripts.mastermind.hol.iap.commands;
using mastermind.hol.profile;
using Assets.scripts.mastermind.hol.events;
using Assets.scripts.mastermind.hol.events.commands;
using Assets.scripts.mastermind.hol.heroes;
using Assets.scripts.mastermind.hol.home;
using Assets.scripts.mastermind.hol.fight.commands;
using Assets.scripts.mastermind.hol.worldmap;
using Assets.scripts.mastermind.hol.worldmap_limited.commands;
using Assets.scripts.mastermind.hol.worldmap_personalboss.commands;
using Assets.scripts.mastermind.hol.worldmap_raidboss.commands;
using Assets.scripts.mastermind.hol.worldmap_castle.commands;
using Assets.scripts.mastermind.hol.worldmap_castle.views;
using Assets.scripts.mastermind.hol.worldmap_castle.models;
using Assets.scripts.mastermind.hol.guild.member.members;
using mastermind.hol.worldmap_harvester;
using mastermind.hol.worldmap_harvester.commands;
using mastermind.hol.worldmap_harvester.views;
using mastermind.hol.upgrade.commands;
using mastermind.hol.upgrade;
using Assets.scripts.mastermind.hol.chat.commands;
using Assets.scripts.mastermind.hol.popups.playerinfo;
using Assets.scripts.mastermind.hol.widgets;
using mastermind.hol.widgets;
using mastermind.hol.main.controller;
using Assets.scripts.mastermind.hol.main.controller;
using Assets.scripts.mastermind.hol.vip.prefabs;
using Assets.scripts.mastermind.hol.iap.prefabs;
using Assets.scripts.mastermind.hol.worldmap_limited.popups;
using Assets.scripts.mastermind.hol.profile;
using Assets.scripts.mastermind.hol.profile.commands;
using Assets.scripts.mastermind.hol.worldmap_raidboss.popups;
using Assets.scripts.mastermind.hol.popups.howtoget;
using mastermind.UI;
using Assets.scripts.mastermind.hol.store.popups;
using Assets.scripts.mastermind.hol.store.commands;
using Assets.scripts.mastermind.hol.popups.equipment;
using Assets.scripts.mastermind.hol.store;
using Assets.scripts.mastermind.hol.worldmap_castle.popups;
using Assets.scripts.mastermind.hol.popups.dailyquests;
using Assets.scripts.mastermind.hol.guild.popups;
using Assets.scripts.mastermind.hol.pvp.commands;

namespace mastermind.hol.main
{
	/// <summary>
	/// Root context type; any context built from it shares the same widget mediation, while the
	/// global setup is done by whichever instance is the first context.
	/// </summary>
	public class BaseContext : SignalContext
	{
		/// <summary>
		/// Passes the view straight to SignalContext with no extra setup; all binding work happens
		/// later in mapBindings.
		/// </summary>
		public BaseContext (MonoBehaviour contextView) : base (contextView)
		{
		}
		
		/// <summary>
		/// Same as the single-argument constructor, but lets the caller choose the StrangeIoC
		/// startup flags, which control when the context maps its bindings and launches.
		/// </summary>
		public BaseContext (MonoBehaviour contextView, strange.extensions.context.api.ContextStartupFlags flags) : base (contextView, flags)
		{
		}
		
		/// <summary>
		/// Called by the StrangeIoC context during startup to register bindings; the order inside
		/// matters only where one object is built from another, as with the loaders below.
		/// </summary>
		protected override void mapBindings ()
		{
			// The parent's bindings are applied first, so the bindings below add to what
			// SignalContext sets up rather than being replaced by it.
			base.mapBindings ();
			
			// Only the first context created runs this block, so the shared models, loaders and
			// signals are built and bound once; a later context skipping it avoids making a second
			// DungeonModel or AssetLoader and rebinding the cross-context keys.
			if (firstContext == this)
			{
				
				// Map Top Level Singletons
				
				IStaticDataModel staticDataModel = StaticDataModel.Instance;
				// Binds the existing static instance, so code that injects IStaticDataModel and
				// code that reads StaticDataModel.Instance see the same object in every context.
				injectionBinder.Bind<IStaticDataModel>().ToValue(staticDataModel).ToSingleton().CrossContext();
				
				IRemoteDataModel remoteDataModel = RemoteDataModel.Instance;
				// Same pattern as the static data model: the injected IRemoteDataModel is the same
				// object as RemoteDataModel.Instance.
				injectionBinder.Bind<IRemoteDataModel>().ToValue(remoteDataModel).ToSingleton().CrossContext();
				
				// DungeonModel is created here rather than taken from a static, then stored in
				// DungeonModel.Instance so non-injected code and injected code share this one
				// object.
				IDungeonModel dungeonModel = new DungeonModel();
				// The cast works because the value was just built as a DungeonModel; it must run
				// before anything reads DungeonModel.Instance.
				DungeonModel.Instance = (DungeonModel)dungeonModel;
				injectionBinder.Bind<IDungeonModel>().ToValue(dungeonModel).ToSingleton().CrossContext();
				
				IAssetLoader assetLoader = new AssetLoader();
				// The resource pool gets the same loader that is bound below, so pooled assets and
				// injected loads go through one AssetLoader.
				HolResourcePool.Instance.AssetLoader = assetLoader;
				// Bound by value, so every context that injects IAssetLoader receives this same
				// object.
				injectionBinder.Bind<IAssetLoader>().ToValue(assetLoader).CrossContext();
				
				// AtlasLoader is built on top of the asset loader, so the asset loader has to be
				// created first.
				IAtlasLoader atlasLoader = new AtlasLoader(assetLoader);
				// Stored in the static AtlasLoader.Instance as well as bound, giving code outside
				// injection the same atlas loader.
				AtlasLoader.Instance = (AtlasLoader)atlasLoader;
				injectionBinder.Bind<IAtlasLoader>().ToValue(atlasLoader).CrossContext();
				
				IRemoteCastleModel remoteCastleModel = new RemoteCastleModel();
				// A fresh RemoteCastleModel shared by all contexts through the cross-context
				// binding.
				injectionBinder.Bind<IRemoteCastleModel>().ToValue(remoteCastleModel).ToSingleton().CrossContext();
				
				// Every context that injects BattleRunner gets this NullBattleRunner object from
				// the root binding.
				injectionBinder.Bind<BattleRunner>().ToValue(new NullBattleRunner()).CrossContext();
				
				// Battle characters are created through a factory that uses the same asset loader,
				// so their assets come from the same loader as the rest of the game.
				BattleCharacterProvider.Instance.Factory = (IBattleCharacterFactory) new mastermind.hol.battle.HolBattleCharacterFactory(assetLoader);

				// Looks only on the context view object itself and adds a SceneManager when none
				// is there; the cast needs contextView to be a GameObject, since otherwise the
				// as-cast yields null and the call throws.
				ISceneManager sceneManager = (contextView as GameObject).GetComponent<SceneManager>() ?? (contextView as GameObject).AddComponent<SceneManager>();
				// The name makes this a named binding: an injection point has to ask for
				// "RootSceneManager" to get this manager, and an unnamed ISceneManager binding
				// elsewhere does not clash with it.
				injectionBinder.Bind<ISceneManager>().ToValue(sceneManager).ToName("RootSceneManager").CrossContext();

				// Add (and grab a reference to) our manager.
				PopupManager.Instance = (contextView as GameObject).GetComponentInChildren<PopupManager>() ?? (contextView as GameObject).AddComponent<PopupManager>();				
				// The PopupManager is searched for anywhere under the context view, but when none
				// is found a new one is added to the context view itself; the static Instance and
				// this binding then point at the same object.
				injectionBinder.Bind<IPopupManager>().ToValue(PopupManager.Instance).CrossContext();

				// Connect to the background gradient manager (is disabled by default).
				BgGradientManager bgm = (contextView as GameObject).GetComponentsInChildren<BgGradientManager>(true)[0];
				// bgm is the first BgGradientManager under the context view, inactive ones
				// included because of the true argument; if there is none, the [0] index throws
				// before this binding is made.
				injectionBinder.Bind<IBgGradientManager>().ToValue(bgm).ToSingleton().CrossContext();

				// Binds the existing static quality-settings instance, so injected and static
				// access share one object.
				IQualitySettingsManager qsm = QualitySettingsManager.Instance;
				injectionBinder.Bind<IQualitySettingsManager>().ToValue(qsm).ToSingleton().CrossContext();
				
				// A new third-party login manager is made here and shared by all contexts.
				IMMThirdPartyLoginManager sm = new MMThirdPartyLoginManager();
				injectionBinder.Bind<IMMThirdPartyLoginManager>().ToValue(sm).ToSingleton().CrossContext();
				
				// Map Base Signals
				
				injectionBinder.Bind<StartupCompleteSignal>().ToSingleton().CrossContext();
				
				// Each signal bound as a cross-context singleton has one instance for the whole
				// app, so a dispatch in one context reaches listeners and commands registered in
				// another.
				injectionBinder.Bind<LoadBattleSceneSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<EnterDungeonSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<EnterDungeonFailedSignal>().ToSingleton().CrossContext();
				
				injectionBinder.Bind<AutoCompleteDungeonSignal>().ToSingleton().CrossContext();
				
				injectionBinder.Bind<LoadFightSignal>().ToSingleton().CrossContext();
				
				injectionBinder.Bind<LoadWorldMapLimitedSignal>().ToSingleton().CrossContext();
				
				injectionBinder.Bind<LoadWorldMapSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<LoadFightDungeonSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<LoadHomeSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<LoadHeroesSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<LoadHeroProfileSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<LoadStoreSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<LoadGuildSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<LoadEventsSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<LoadUpgradeSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<LoadWorldmapRaidbossSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<LoadWorldMapHarvesterSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<LoadWorldMapCastleSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<LoadWorldMapPersonalbossSignal>().ToSingleton().CrossContext();				

				// LoadDataSignal and LoadDataAndLoginSignal are separate singletons; dispatching
				// one does not trigger the other's commands.
				injectionBinder.Bind<LoadDataSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<LoadDataAndLoginSignal>().ToSingleton().CrossContext();
				
				// Top and bottom nav bars each get their own state signal, so views can listen to
				// one bar without hearing about the other.
				injectionBinder.Bind<NavTopBarStateSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<NavBottomBarStateSignal>().ToSingleton().CrossContext();
				
				// Two loading signals are kept apart so listeners can subscribe to either one
				// without the other.
				injectionBinder.Bind<LoadingProgressSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<LoadingProgressPercentSignal>().ToSingleton().CrossContext();
				
				injectionBinder.Bind<MemoryWarningSignal>().ToSingleton().CrossContext();
				
				// Resume, retreat and don't-resume share one instance each across contexts, so a
				// popup in any context can answer the in-progress check.
				injectionBinder.Bind<CheckForDungeonInProgressSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<ResumeDungeonSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<RetreatDungeonSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<DontResumeDungeonSignal>().ToSingleton().CrossContext();
				
				// Preload and continue are only injectable here; no command in this method is
				// bound to them.
				injectionBinder.Bind<PreloadDungeonSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<ContinueDungeonSignal>().ToSingleton().CrossContext();
				
				// The deep-link signals are bound for injection here and to their commands further
				// down.
				injectionBinder.Bind<DeepLinkDungeonSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<DeepLinkGoalSignal>().ToSingleton().CrossContext();
				
				injectionBinder.Bind<SellItemSignal>().ToSingleton().CrossContext();

				// Shop, guild shop, selector, salvage and sell-success signals are shared
				// singletons; the first four get commands below.
				injectionBinder.Bind<StoreBuyItemSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<BuyGuildItemSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<BuyItemSelectorSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<SalvageEquipmentSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<SellItemSucessSignal>().ToSingleton().CrossContext();
				
				injectionBinder.Bind<ClaimGoalRewardSignal>().ToSingleton().CrossContext();
				
				injectionBinder.Bind<CheckPlayerNameAndExecuteSignal>().ToSingleton().CrossContext();
				
				injectionBinder.Bind<RewardPopupClosedSignal>().ToSingleton().CrossContext();
				
				// Success signals such as equip and salvage success are only listened to;
				// EquipRequestSignal gets EquipHeroCommand later in this method.
				injectionBinder.Bind<EquipSuccessSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<SalvageSuccessSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<EquipRequestSignal>().ToSingleton().CrossContext();

				// Enhance and evolve completion use separate signals, so a listener for one does
				// not run on the other.
				injectionBinder.Bind<UpgradeEnhanceEquipmentCompleteSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<UpgradeEvolveEquipmentCompleteSignal>().ToSingleton().CrossContext();
				
				injectionBinder.Bind<ViewEquipmentDetailsSignal>().ToSingleton().CrossContext();

				// GameDataUpdatedSignal is injectable across contexts and also mapped below to
				// GameDataUpdatedCommand.
				injectionBinder.Bind<GameDataUpdatedSignal>().ToSingleton().CrossContext();

				injectionBinder.Bind<ResetPlayerSignal>().ToSingleton().CrossContext();
				
				injectionBinder.Bind<GetLeaderboardInfoSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<GetDailyGoalsSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<GetRaidBossInfoSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<LoginGameCenterSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<MessagePlayerByNameSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<ResetDungeonAttemptsSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<LoadHeroEquipmentDetailsSignal>().ToSingleton().CrossContext();
				
				// These two signals are only made injectable here; listeners are registered
				// outside this method.
				injectionBinder.Bind<TownInteractablesLocationSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<WorldMapToggleNodesSignal>().ToSingleton().CrossContext();

				//Harvester specific Signals
				injectionBinder.Bind<ResetHarvesterBattleAttemptsSignal>().ToSingleton().CrossContext();
				// The harvester reset request and its success signal are separate, so callers can
				// dispatch the request and wait for the success signal.
				injectionBinder.Bind<ResetHarvesterBattlesAttemptsSuccess>().ToSingleton().CrossContext();
				injectionBinder.Bind<ResetDungeonAttemptsSuccessSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<BuyRefreshHarvesterSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<GetHarvesterBattleListSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<GetHarvesterBattleListSuccessSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<ReloadAllHarvesterNodesSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<GetHarvesterRevengeBattleListSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<ShowKohRevengeBattleListSignal>().ToSingleton().CrossContext();

				// Bound for injection here and mapped to ShowKohRankingsCommand below.
				injectionBinder.Bind <ShowKohRankingsSignal>().ToSingleton().CrossContext();

				injectionBinder.Bind<DeepLinkSuggestedEquipmentUpgradeSignal>().ToSingleton().CrossContext();
				// Fully qualified names pick the DeepLinkButtonSignal and GetPvpReportsSignal from
				// the listed namespaces, since another namespace in use may declare the same
				// names.
				injectionBinder.Bind<Assets.scripts.mastermind.hol.common.commands.DeepLinkButtonSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<RequestJoinGuildSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<Assets.scripts.mastermind.hol.pvp.commands.GetPvpReportsSignal>().ToSingleton().CrossContext();
				
				injectionBinder.Bind<HeroesShowHeroSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<NavigateBackSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<PlayerLevelUpSignal>().ToSingleton().CrossContext();

				// The town signals are shared across contexts so the town scene and other screens
				// can drive hero display and camera state through one set of signal instances.
				injectionBinder.Bind<TownPopulatePlayerHeroesSignal> ().ToSingleton ().CrossContext ();
				injectionBinder.Bind<TownShowSelectedHeroSignal> ().ToSingleton ().CrossContext ();
				injectionBinder.Bind<TownRefreshHeroSignal> ().ToSingleton ().CrossContext ();
				injectionBinder.Bind<TownReleaseHeroInstancesSignal> ().ToSingleton ().CrossContext ();
				injectionBinder.Bind<TownSelectPlayerHeroSignal> ().ToSingleton ().CrossContext ();
				injectionBinder.Bind<TownPlayHeroAnimationSignal> ().ToSingleton ().CrossContext ();
				injectionBinder.Bind<TownPlayHeroVfxSignal> ().ToSingleton ().CrossContext ();
				injectionBinder.Bind<TownHomeViewSelectedSignal> ().ToSingleton ().CrossContext ();
				injectionBinder.Bind<TownHeroesViewSelectedSignal> ().ToSingleton ().CrossContext ();
				injectionBinder.Bind<TownDefaultViewSelectedSignal> ().ToSingleton ().CrossContext ();
				injectionBinder.Bind<TownRaidBossViewSelectedSignal> ().ToSingleton ().CrossContext ();
				injectionBinder.Bind<TownGetPlayerHeroSceneTransformSignal> ().ToSingleton ().CrossContext ();
				injectionBinder.Bind<TownGetCameraSignal> ().ToSingleton ().CrossContext ();
				injectionBinder.Bind<WorldMapSetCameraPositionSignal>().ToSingleton().CrossContext();
				
				// GetKohCastlesSignal is bound for injection here and mapped to
				// GetKohCastlesCommand at the end of this block.
				injectionBinder.Bind<TownObjectSelectedSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<TownHeroSelectedSignal>().ToSingleton().CrossContext();
				injectionBinder.Bind<GetKohCastlesSignal>().ToSingleton().CrossContext();

				// Bind the Views to their Mediators
				mediationBinder.Bind<ErrorPopupView>().To<ErrorPopupMediator>();
				// A popup view created under this context gets its mediator automatically; these
				// mappings are only registered in the first context.
				mediationBinder.Bind<ResumeDungeonPopupView>().To<ResumeDungeonPopupMediator>();
				mediationBinder.Bind<GuildCreatePopupView>().To<GuildCreatePopupMediator>();
				
				mediationBinder.Bind<GuildChangeRankPopupView>().To<GuildChangeRankPopupMediator>();
				mediationBinder.Bind<GuildChangeLeaderPopupView>().To<GuildChangeLeaderPopupMediator>();
				
				// Cell views such as loot cells are mediated one by one, so each list item gets
				// its own mediator instance.
				mediationBinder.Bind<LootCellView>().To<LootCellMediator>();
				
				mediationBinder.Bind<UpgradeView> ().To<UpgradeMediator> ();

				mediationBinder.Bind<RewardPopupView>().To<RewardPopupMediator>();
				mediationBinder.Bind<EquipmentPopupView>().To<EquipmentPopupMediator>();
				
				mediationBinder.Bind<PurchaseAmountView>().To<PurchaseAmountMediator>();
				
				// Game and client update popups are mapped separately, each with its own mediator.
				mediationBinder.Bind<GameUpdatedPopupView>().To<GameUpdatedPopupMediator>();
				mediationBinder.Bind<ClientUpdatedPopupView>().To<ClientUpdatedPopupMediator>();
				mediationBinder.Bind<IapPopupView>().To<IapPopupMediator>();
				mediationBinder.Bind<ConfirmationPopupView>().To<ConfirmationPopupMediator>();
				mediationBinder.Bind<EnterNamePopupView>().To<EnterNamePopupMediator>();
				mediationBinder.Bind<PauseDungeonPopupView>().To<PauseDungeonPopupMediator>();
				
				mediationBinder.Bind<HowToGetView>().To<HowToGetMediator>();
				mediationBinder.Bind<HowToGetCellView>().To<HowToGetCellMediator>();
				mediationBinder.Bind<PlayerInfoPopupView>().To<PlayerInfoPopupMediator>();

				mediationBinder.Bind<EquipNewLootPopupView>().To<EquipNewLootPopupMediator>();
				
				mediationBinder.Bind<SettingsPopupView>().To<SettingsPopupMediator>();
				mediationBinder.Bind<SettingsLocalePopupView>().To<SettingsLocalePopupMediator>();
				
				//Phase2 Game Center
				mediationBinder.Bind<LinkGameCenterPopupView>().To<LinkGameCenterPopupMediator>();
				
				// Dungeon attempt and limited-event popups, with their cell views, are mediated
				// the same way as the other popups.
				mediationBinder.Bind<AddDungeonAttemptsPopupView>().To<AddDungeonAttemptsPopupMediator>();
				
				mediationBinder.Bind<UpcomingLimitedPopupView>().To<UpcomingLimitedPopupMediator>();
				mediationBinder.Bind<UpcomingLimitedPopupCellView>().To<UpcomingLimitedPopupCellMediator>();
				mediationBinder.Bind<RaidbossRankingsPopupView>().To<RaidbossRankingsPopupMediator>();
				mediationBinder.Bind<RaidbossRankingsPopupCellView>().To<RaidbossRankingsPopupCellMediator>();
				mediationBinder.Bind<RaidbossRewardsPopupView>().To<RaidbossRewardsPopupMediator>();
				mediationBinder.Bind<RaidbossRewardsPopupCellView>().To<RaidbossRewardsPopupCellMediator>();
				
				mediationBinder.Bind<DailyQuestsPopupView>().To<DailyQuestsPopupMediator>();
				mediationBinder.Bind<DailyQuestsCellView>().To<DailyQuestsCellMediator>();
				
				mediationBinder.Bind<ItemEnchantDetailsView>().To<ItemEnchantDetailsMediator>();
				
				mediationBinder.Bind<GuildUpgradeItemPopupView>().To<GuildUpgradeItemPopupMediator>();
				
				// Harvester popups and their list cells each have a mediator.
				mediationBinder.Bind<HarvesterRefreshView>().To<HarvesterRefreshMediator>();
				mediationBinder.Bind<HarvesterReportsView>().To<HarvesterReportsMediator>();
				mediationBinder.Bind<HarvesterRevengeView>().To<HarvesterRevengeMediator>();
				mediationBinder.Bind<HarvesterRevengeCellView>().To<HarvesterRevengeCellMediator>();
				mediationBinder.Bind<HarvesterStealReportCellView>().To<HarvesterStealReportCellMediator>();
				
				mediationBinder.Bind<PurchaseDungeonPopupView>().To<PurchaseDungeonPopupMediator>();
				mediationBinder.Bind<SalvageConfirmPopupView>().To<SalvageConfirmPopupMediator>();
				mediationBinder.Bind<HomeNewsPopupView>().To<HomeNewsPopupMediator>();
				mediationBinder.Bind<VipPopupView>().To<VipPopupMediator>();
				
				mediationBinder.Bind<GuildInfoPopupView>().To<GuildInfoPopupMediator>();
				
				// Castle raiders cells and guild tag editing are mapped here; the castle popups
				// follow below.
				mediationBinder.Bind<WorldMapCastleRaidersCellView>().To<WorldMapCastleRaidersCellMediator>();
				mediationBinder.Bind<EditGuildTagPopupView>().To<EditGuildTagPopupMediator>();
				
				mediationBinder.Bind<UpgradeEquipmentPromptPopupView>().To<UpgradeEquipmentPromptPopupMediator>();

				mediationBinder.Bind<CastleRewardsPopupView>().To<CastleRewardsPopupMediator>();
				mediationBinder.Bind<CastleRewardsPopupCellView>().To<CastleRewardsPopupCellMediator>();
				mediationBinder.Bind<CastleReportsPopupView>().To<CastleReportsPopupMediator>();
				mediationBinder.Bind<CastleReportsPopupCellView>().To<CastleReportsPopupCellMediator>();
				mediationBinder.Bind<CastleRevengePopupView>().To<CastleRevengePopupMediator>();
				mediationBinder.Bind<CastleRevengePopupCellView>().To<CastleRevengePopupCellMediator>();
				
				mediationBinder.Bind<GuildRankingsPopupView>().To<GuildRankingsPopupMediator>();
				mediationBinder.Bind<GuildRankingsPopupCellView>().To<GuildRankingsPopupCellMediator>();

				// MainStartupCommand runs whenever StartSignal is dispatched; like several signals
				// here, StartSignal gets a command but no explicit CrossContext injection binding
				// in this method.
				commandBinder.Bind<StartSignal>().To<MainStartupCommand>();
				// A single command is mapped, so InParallel changes no order here; it only states
				// the command's run mode.
				commandBinder.Bind<LoadBattleSceneSignal>().To<LoadBattleSceneCommand>().InParallel();
				commandBinder.Bind<EnterDungeonSignal>().To<EnterDungeonCommand>();
				commandBinder.Bind<ResumeDungeonSignal>().To<ResumeDungeonCommand>();
				commandBinder.Bind<AutoCompleteDungeonSignal>().To<AutoCompleteDungeonCommand>();
				
				// LoadDataSignal runs only LoadDataCommand, without the manifest update or login
				// that follow it in the full chain.
				commandBinder.Bind<LoadDataSignal>().To<LoadDataCommand>();
				// InSequence runs the three commands one after another, each starting once the
				// previous one finishes; if one fails the rest do not run, so login only happens
				// after data and the asset manifest have loaded.
				commandBinder.Bind<LoadDataAndLoginSignal>().To<LoadDataCommand>().To<UpdateAssetManifestCommand>().To<LoginAndStartCommand>().InSequence();

				commandBinder.Bind<GameDataUpdatedSignal>().To<GameDataUpdatedCommand>();
				// UpdateManifestSignal reuses the same manifest command on its own, outside the
				// login chain.
				commandBinder.Bind<UpdateManifestSignal>().To<UpdateAssetManifestCommand>();

				commandBinder.Bind<UpdateFlashInfoSignal>().To<UpdateFlashInfoCommand>();
				commandBinder.Bind<MemoryWarningSignal>().To<MemoryWarningCommand>();
				
				commandBinder.Bind<ResetPlayerSignal>().To<ResetPlayerCommand>();
				
				commandBinder.Bind<GetLeaderboardInfoSignal>().To<GetLeaderboardInfoCommand>();
				commandBinder.Bind<GetDailyGoalsSignal>().To<GetDailyGoalsCommand>();
				commandBinder.Bind<GetRaidBossInfoSignal>().To<GetRaidBossInfoCommand>();
				commandBinder.Bind<LoginGameCenterSignal>().To<LoginGameCenterCommand>();
				commandBinder.Bind<MessagePlayerByNameSignal>().To<MessagePlayerByNameCommand>();
				// PlayerChatBlockPlayerSignal gets a command here but no explicit cross-context
				// injection binding in this method.
				commandBinder.Bind<PlayerChatBlockPlayerSignal>().To<PlayerChatBlockPlayerCommand>();
				
				commandBinder.Bind<CheckForDungeonInProgressSignal>().To<CheckForDungeonInProgressCommand>();
				// Declining to resume a dungeon runs QuitDungeonCommand, while ResumeDungeonSignal
				// runs ResumeDungeonCommand above.
				commandBinder.Bind<DontResumeDungeonSignal>().To<QuitDungeonCommand>();
	
	
				// The raid boss rewards claim is mapped to its command with no separate injection
				// binding here.
				commandBinder.Bind<ClaimRaidBossRewardsSignal>().To<ClaimRaidBossRewardCommand>();

				commandBinder.Bind<BuyRefreshHarvesterSignal>().To<BuyRefreshHarvestersCommand>();
				commandBinder.Bind<GetHarvesterBattleListSignal>().To<GetHarvesterBattleListCommand>();
				commandBinder.Bind<GetHarvesterRevengeBattleListSignal>().To<GetHarvesterRevengeBattleListCommand>();
				// The KOH revenge list and rankings signals map one-to-one to their show commands.
				commandBinder.Bind<ShowKohRevengeBattleListSignal>().To<ShowKohRevengeBattleListCommand>();
				commandBinder.Bind<ShowKohRankingsSignal>().To<ShowKohRankingsCommand>();

				// Each scene-load signal maps to its own loading command.
				commandBinder.Bind<LoadFightSignal>().To<LoadFightCommand>();
				commandBinder.Bind<LoadWorldMapSignal>().To<LoadWorldMapCommand>();
				commandBinder.Bind<LoadWorldMapLimitedSignal>().To<LoadWorldMapLimitedCommand>();
				
				// LoadHomeSignal starts both LoadHomeCommand and LoadTownCommand at once; nothing
				// here orders when either finishes.
				commandBinder.Bind<LoadHomeSignal>().To<LoadHomeCommand>().To<LoadTownCommand>().InParallel();
				commandBinder.Bind<LoadHeroesSignal>().To<LoadHeroesCommand>();
				commandBinder.Bind<LoadStoreSignal>().To<LoadStoreCommand>();
				commandBinder.Bind<LoadGuildSignal>().To<LoadGuildCommand>();
				commandBinder.Bind<LoadEventsSignal>().To<LoadEventsCommand>();
				commandBinder.Bind<LoadUpgradeSignal>().To<LoadUpgradeCommand>();
				commandBinder.Bind<LoadWorldmapRaidbossSignal>().To<LoadWorldmapRaidbossCommand>();
				commandBinder.Bind<LoadWorldMapHarvesterSignal>().To<LoadWorldMapHarvesterCommand>();
				commandBinder.Bind<LoadWorldMapCastleSignal>().To<LoadWorldMapCastleCommand>();
				commandBinder.Bind<LoadWorldMapPersonalbossSignal>().To<LoadWorldMapPersonalbossCommand>();
				
				commandBinder.Bind<ClaimGoalRewardSignal>().To<ClaimGoalRewardCommand>();
				
				// These IAP signals are singletons without CrossContext, so each is shared only
				// within this first context.
				injectionBinder.Bind<IapOnProductsVerfiedSignal>().ToSingleton();
				injectionBinder.Bind<IapPurchaseProductSignal>().ToSingleton();
				injectionBinder.Bind<IapVerifyProductsSignal>().ToSingleton();
				injectionBinder.Bind<IapProductPurchasedSignal>().ToSingleton();
				
				// IAP cell views get mediators here, within the first-context block.
				mediationBinder.Bind<IapCellView>().To<IapCellMediator>();
				mediationBinder.Bind<IapLootCellView>().To<IapLootCellMediator>();

				// Purchase and verify requests go to their commands; the verified and purchased
				// signals get no command in this method.
				commandBinder.Bind<IapPurchaseProductSignal>().To<PurchaseProductCommand>();
				commandBinder.Bind<IapVerifyProductsSignal>().To<VerifyProductsCommand>();
				
				// PlayUiVfxSignal is injectable across contexts and runs UIFxCommand on each
				// dispatch.
				injectionBinder.Bind<PlayUiVfxSignal>().ToSingleton().CrossContext();
				commandBinder.Bind<PlayUiVfxSignal>().To<UIFxCommand>();
				
				commandBinder.Bind<CheckPlayerNameAndExecuteSignal>().To<CheckPlayerNameAndExecuteCommand>();
				commandBinder.Bind<DeepLinkDungeonSignal>().To<DeepLinkDungeonCommand>();
				commandBinder.Bind<DeepLinkGoalSignal>().To<DeepLinkGoalCommand>();
				commandBinder.Bind<DeepLinkSuggestedEquipmentUpgradeSignal>().To<DeepLinkSuggestedEquipmentUpgradeCommand>();
				// The fully qualified types keep this mapping on the same DeepLinkButtonSignal
				// that was bound for injection earlier.
				commandBinder.Bind<Assets.scripts.mastermind.hol.common.commands.DeepLinkButtonSignal>().To<Assets.scripts.mastermind.hol.common.commands.DeepLinkButtonCommand>();			
				
				// StoreBuyItemSignal runs BuyItemCommand; the other shop signals run the commands
				// named after them.
				commandBinder.Bind<BuyItemSelectorSignal>().To<BuyItemSelectorCommand>();
				commandBinder.Bind<SellItemSignal>().To<SellItemCommand>();
				commandBinder.Bind<StoreBuyItemSignal>().To<BuyItemCommand>();
				commandBinder.Bind<BuyGuildItemSignal>().To<BuyGuildItemCommand>();
				commandBinder.Bind<SalvageEquipmentSignal>().To<SalvageEquipmentCommand>();
				
				// The harvester and dungeon attempt resets map to their reset commands.
				commandBinder.Bind<ResetHarvesterBattleAttemptsSignal>().To<ResetHarvesterBattlesAttemptsCommand>();
				commandBinder.Bind<ResetDungeonAttemptsSignal>().To<ResetDungeonAttemptsCommand>();
				
				// ClaimHarvesterRewardsSuccess is shared across contexts but has no command here.
				injectionBinder.Bind<ClaimHarvesterRewardsSuccess>().ToSingleton().CrossContext();

				// Buying a dungeon through StorePurchaseDungeonSignal runs PurchaseDungeonCommand.
				commandBinder.Bind<StorePurchaseDungeonSignal>().To<PurchaseDungeonCommand>();

				commandBinder.Bind<RequestJoinGuildSignal>().To<RequestJoinGuildCommand>();

				commandBinder.Bind<GetPvpReportsSignal>().To<GetPvpReportsCommand>();

				// EquipRequestSignal runs EquipHeroCommand, and GetKohCastlesSignal runs
				// GetKohCastlesCommand.
				commandBinder.Bind<EquipRequestSignal>().To<EquipHeroCommand>();
				commandBinder.Bind<GetKohCastlesSignal>().To<GetKohCastlesCommand>();
			}
			
			// These mappings sit outside the first-context check, so every context maps its own
			// widget views, and a widget placed under any context gets its mediator.
			mediationBinder.Bind<EnergyWidget>().To<EnergyWidgetMediator>();
			mediationBinder.Bind<ExperienceWidget>().To<ExperienceWidgetMediator>();
			mediationBinder.Bind<GuildRestockWidget>().To<GuildRestockWidgetMediator>();
			mediationBinder.Bind<HardCurrencyWidget>().To<HardCurrencyWidgetMediator>();
			mediationBinder.Bind<PersonalGuildWidget>().To<PersonalGuildWidgetMediator>();
			mediationBinder.Bind<RaidbossWidget>().To<RaidbossWidgetMediator>();
			mediationBinder.Bind<SoftCurrencyWidget>().To<SoftCurrencyWidgetMediator>();
			mediationBinder.Bind<SpiritWidget>().To<SpiritWidgetMediator>();
			mediationBinder.Bind<StaminaWidget>().To<StaminaWidgetMediator>();
			mediationBinder.Bind<TrophiesWidget>().To<TrophiesWidgetMediator>();
			mediationBinder.Bind<PlayerPowerWidget>().To<PlayerPowerWidgetMediator>();

			// The attempts widgets are mediated in every context the same way as the currency
			// widgets.
			mediationBinder.Bind<HarvesterAttemptsWidget>().To<HarvesterAttemptsMediator>();
			mediationBinder.Bind<PersonalBossAttemptsWidget>().To<PersonalBossAttemptsWidgetMediator>();

			// The KOH energy widget is mediated in every context.
			mediationBinder.Bind<KohEnergyWidget>().To<KohEnergyWidgetMediator>();
		}
	}
}
