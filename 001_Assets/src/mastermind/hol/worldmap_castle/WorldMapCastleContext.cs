/*
 * Builds the castle world map's bindings on top of WorldMapContext. The base bindings are mapped
 * first, and castle signals are then bound as singletons. The deep link signal is also shared
 * across contexts. Castle views get their mediators. The castle signals, WorldMapLoadActSignal and
 * StartSignal are each mapped to a castle command, so loading an act and starting up both run
 * castle-specific code here.
 */
using mastermind.hol.common;
using mastermind.hol.worldmap;
using mastermind.hol.worldmap_castle.commands;
using mastermind.hol.worldmap_castle.views;
using Assets.scripts.mastermind.hol.common.commands;
using Assets.scripts.mastermind.hol.worldmap.common;
using Assets.scripts.mastermind.hol.worldmap_castle;
using Assets.scripts.mastermind.hol.worldmap_castle.commands;
using UnityEngine;

namespace mastermind.hol.worldmap_castle
{
    public class WorldMapCastleContext : WorldMapContext
    {
        public WorldMapCastleContext(MonoBehaviour contextView)
            : base(contextView)
        {
        }

        protected override void mapBindings()
        {
            // Base bindings come first so the castle bindings below are added on top of them.
            base.mapBindings();

            injectionBinder.Bind<WorldMapLoadCastleDetailsViewSignal>().ToSingleton();
            injectionBinder.Bind<WorldMapCastleDetailsViewShownSignal>().ToSingleton();
            injectionBinder.Bind<ShowKohRewardsPopupSignal>().ToSingleton();
            injectionBinder.Bind<ShowKohReportsPopupSignal>().ToSingleton();
            // CrossContext makes this one singleton visible to other contexts, so deep links
            // raised elsewhere reach DeepLinkCastleCommand.
            injectionBinder.Bind<DeepLinkCastleSignal>().ToSingleton().CrossContext();

            // The mediator is named with its full namespace to bind the Assets...worldmap_castle
            // class.
            mediationBinder.Bind<WorldMapCastleView>().To<Assets.scripts.mastermind.hol.worldmap_castle.WorldMapCastleMediator>();
            mediationBinder.Bind<WorldMapCastleNodeContainerView>().To<WorldMapCastleNodeContainerMediator>();
            mediationBinder.Bind<WorldMapCastleNodeView>().To<WorldMapCastleNodeMediator>();
            mediationBinder.Bind<WorldMapCastleDetailsView>().To<WorldMapCastleDetailsMediator>();

            commandBinder.Bind<WorldMapLoadCastleDetailsViewSignal>().To<WorldMapLoadCastleDetailsViewCommand>();
            commandBinder.Bind<ShowKohRewardsPopupSignal>().To<ShowKohRewardsPopupCommand>();
            commandBinder.Bind<ShowKohReportsPopupSignal>().To<ShowKohReportsPopupCommand>();
            // In this context an act load runs the castle version of the command.
            commandBinder.Bind<WorldMapLoadActSignal>().To<WorldMapCastleLoadActCommand>();
            commandBinder.Bind<DeepLinkCastleSignal>().To<DeepLinkCastleCommand>();

            // On startup the context runs the castle startup command.
            commandBinder.Bind<StartSignal>().To<WorldMapCastleStartupCommand>();
        }
    }
}
