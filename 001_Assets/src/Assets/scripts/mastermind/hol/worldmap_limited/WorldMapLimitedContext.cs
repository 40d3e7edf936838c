/*
 * Sets up the limited-dungeon world map on top of the shared world map bindings. It registers two
 * signals shared across contexts, mediators for the map, its node container and each node, and a
 * startup command that runs when the common start signal fires.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.worldmap.common;
using Assets.scripts.mastermind.hol.worldmap_limited;
using Assets.scripts.mastermind.hol.worldmap_limited.commands;
using Assets.scripts.mastermind.hol.worldmap_limited.views;
using mastermind.hol.common;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.worldmap_limited
{
    internal class WorldMapLimitedContext : WorldMapContext
    {
        public WorldMapLimitedContext(MonoBehaviour contextView) : base(contextView)
        {
        }

        protected override void mapBindings()
        {
			// The base bindings go first so the limited-map bindings below add to them.
			base.mapBindings();

            injectionBinder.Bind<WorldMapLimitedRefreshNodesSignal>().ToSingleton().CrossContext();
	        injectionBinder.Bind<WorldMapLimitedDeepLinkSignal>().ToSingleton().CrossContext();

            mediationBinder.Bind<WorldMapLimitedView>().To<WorldMapLimitedMediator>();
            mediationBinder.Bind<WorldMapLimitedNodeContainerView>().To<WorldMapLimitedNodeContainerMediator>();
            mediationBinder.Bind<WorldMapLimitedNodeView>().To<WorldMapLimitedNodeMediator>();

            commandBinder.Bind<global::mastermind.hol.common.StartSignal>().To<WorldMapLimitedStartupCommand>();
        }
    }
}
