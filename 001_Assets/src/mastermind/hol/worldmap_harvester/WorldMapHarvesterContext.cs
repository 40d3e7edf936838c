/*
 * Declares the harvester world map's signals and the context that wires them. mapBindings first
 * keeps the shared world map bindings from the base context. It then registers signals as
 * singletons, so every injection point in this context shares one instance, and binds each
 * harvester view to its mediator. Finally it maps signals to commands: dispatching a signal
 * creates and runs its command, with the signal's arguments injected. The start signal runs
 * WorldMapHarvesterStartupCommand, and loading details, starting a harvester, claiming rewards,
 * fetching the list and refreshing one harvester each go through their own command.
 */
using System.Collections.Generic;
using strange.extensions.injector.api;
using strange.extensions.context.api;
using UnityEngine;
using Assets.scripts.mastermind.hol.worldmap.common;
using mastermind.hol.worldmap_harvester.views;
using mastermind.hol.worldmap_harvester.commands;
using Assets.scripts.mastermind.hol.notifications;
using Assets.scripts.mastermind.hol.worldmap.ui;
using mastermind.gamedata.models.harvester;
using mastermind.hol.main;
using Assets.scripts.mastermind.hol.nav;
using Assets.scripts.mastermind.hol.nav.bottombar;
using Assets.scripts.mastermind.hol.nav.topbar;
using Assets.scripts.mastermind.hol.widgets;
using mastermind.gamedata.models.common;
using mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.net;
using mastermind.hol.util;
using mastermind.hol.worldmap_castle.commands;
using mastermind.hol.worldmap_castle.views;

namespace mastermind.hol.worldmap_harvester
{
    #region Signals

    /// <summary>
    /// A signal's type parameters are the values injected into its bound command. For example,
    /// dispatching ClaimHarvesterRewardsSignal with a PlayerHarvester fills
    /// ClaimHarvesterRewardsCommand's injected PlayerHarvester property.
    /// </summary>
    public class WorldMapHarvesterStartedSignal : strange.extensions.signal.impl.Signal { }
    public class WorldMapLoadPlayerHarvesterViewSignal : strange.extensions.signal.impl.Signal<PlayerHarvester, IStaticWorldLocation> {}
    public class WorldMapShowPlayerHarvesterViewSignal : strange.extensions.signal.impl.Signal<PlayerHarvester> {}
    public class WorldMapLoadPvpHarvesterViewSignal : strange.extensions.signal.impl.Signal<PlayerHarvesterBattleListItem, IStaticWorldLocation> {}
    public class WorldMapShowPvpHarvesterViewSignal : strange.extensions.signal.impl.Signal<PlayerHarvesterBattleListItem> {}
    public class GetHarvestersSignal : strange.extensions.signal.impl.Signal { }
    public class RefreshHarvesterSignal : strange.extensions.signal.impl.Signal<PlayerHarvester> { }
    public class BuyRefreshHarvesterSignal : strange.extensions.signal.impl.Signal { }
    public class ReloadHarvesterNodeSignal : strange.extensions.signal.impl.Signal<PlayerHarvester> { }
    public class ReloadAllHarvesterNodesSignal : strange.extensions.signal.impl.Signal { }
    public class StartHarvesterSignal : strange.extensions.signal.impl.Signal<PlayerHarvester> { }
    public class ClaimHarvesterRewardsSignal : strange.extensions.signal.impl.Signal<PlayerHarvester> { }
    public class GetHarvesterBattleListSignal : strange.extensions.signal.impl.Signal<bool> { }
    public class GetHarvesterBattleListSuccessSignal : strange.extensions.signal.impl.Signal { }
    /// <summary>
    /// Carries the currencies and the items earned from a claim as two separate lists.
    /// </summary>
    public class ClaimHarvesterRewardsSuccess : strange.extensions.signal.impl.Signal<List<CurrencyEarned>, List<ItemEarned>>{}


    #endregion

    public class WorldMapHarvesterContext : WorldMapContext
    {
        public WorldMapHarvesterContext(MonoBehaviour contextView)
            : base(contextView)
        {

        }

        protected override void mapBindings()
        {
            // Called first so that the harvester bindings are added on top of the shared world map
            // ones.
            base.mapBindings();
            injectionBinder.Bind<WorldMapHarvesterStartedSignal>().ToSingleton();
            injectionBinder.Bind<StartHarvesterSignal>().ToSingleton();
            injectionBinder.Bind<ClaimHarvesterRewardsSignal>().ToSingleton();
            injectionBinder.Bind<WorldMapLoadPlayerHarvesterViewSignal>().ToSingleton();
            injectionBinder.Bind<WorldMapShowPlayerHarvesterViewSignal>().ToSingleton();
            injectionBinder.Bind<WorldMapLoadPvpHarvesterViewSignal>().ToSingleton();
            injectionBinder.Bind<WorldMapShowPvpHarvesterViewSignal>().ToSingleton();
            injectionBinder.Bind<GetHarvestersSignal>().ToSingleton();
            injectionBinder.Bind<ReloadHarvesterNodeSignal>().ToSingleton();
            injectionBinder.Bind<RefreshHarvesterSignal>().ToSingleton();
            // Mediation bindings

            mediationBinder.Bind<WorldMapHarvesterView>().To<WorldMapHarvesterMediator>();
            mediationBinder.Bind<WorldMapHarvesterNodeContainerView>().To<WorldMapHarvesterNodeContainerMediator>();
            mediationBinder.Bind<WorldMapPlayerHarvesterNodeView>().To<WorldMapPlayerHarvesterNodeMediator>();
            mediationBinder.Bind<WorldMapHarvesterDetailsView>().To<WorldMapHarvesterDetailsMediator>();
            mediationBinder.Bind<WorldMapHarvesterBattleDetailsView>().To<WorldMapHarvesterBattleDetailsMediator>();
            // The harvester map also uses the generic WorldMapNormalNodeView, mediated by
            // WorldMapNormalNodeMediator.
            mediationBinder.Bind<WorldMapNormalNodeView>().To<WorldMapNormalNodeMediator>();

            // Command bindings
            commandBinder.Bind<StartSignal>().To<WorldMapHarvesterStartupCommand>();
            // GetHarvestersSignal and RefreshHarvesterSignal both end in a harvester fetch. The
            // first reloads all nodes; the second reloads only the node of the harvester it was
            // dispatched with.
            commandBinder.Bind<GetHarvestersSignal>().To<GetHarvestersCommand>();
            commandBinder.Bind<RefreshHarvesterSignal>().To<RefreshHarvesterCommand>();
            commandBinder.Bind<WorldMapLoadPlayerHarvesterViewSignal>().To<WorldMapLoadPlayerHarvesterViewCommand>();
            // The PvP harvester load signal runs the battle details command, whose name differs
            // from the signal's.
            commandBinder.Bind<WorldMapLoadPvpHarvesterViewSignal>().To<WorldMapLoadHarvesterBattleDetailsViewCommand>();
            commandBinder.Bind<StartHarvesterSignal>().To<StartHarvesterCommand>();
            commandBinder.Bind<ClaimHarvesterRewardsSignal>().To<ClaimHarvesterRewardsCommand>();
        }
    }
}
