/*
 * Dependency setup for the personal-boss world map, layered on the shared world-map bindings. The
 * boss signals are bound as singletons, so mediators and commands share one instance of each.
 * Personal-boss views are bound to their mediators, while the raid-boss node view, its mediator
 * and the details command are reused. The info and start signals are routed to their commands.
 */
namespace mastermind.hol.worldmap_personalboss
{
    using strange.extensions.signal.impl;
    using Assets.scripts.mastermind.hol.worldmap.common;
    using Assets.scripts.mastermind.hol.worldmap_personalboss;
    using Assets.scripts.mastermind.hol.worldmap_personalboss.commands;
    using Assets.scripts.mastermind.hol.worldmap_personalboss.views;
    using mastermind.hol.common;
    using mastermind.hol.worldmap_castle.commands;
    using Assets.scripts.mastermind.hol.worldmap_raidboss;
    using Assets.scripts.mastermind.hol.worldmap_raidboss.commands;
    using Assets.scripts.mastermind.hol.worldmap_raidboss.views;
    using UnityEngine;

    /// <summary>
    /// Parameterless signal that makes the map mediator fill its nodes again.
    /// </summary>
    public class WorldmapPersonalbossRefreshNodesSignal : Signal { }

    public class WorldmapPersonalbossContext : WorldMapContext
    {
        public WorldmapPersonalbossContext(MonoBehaviour contextView) : base(contextView)
        {
        }

        protected override void mapBindings()
        {
            // Base bindings come first, and the bindings below add to them.
            base.mapBindings();
            this.injectionBinder.Bind<WorldMapOnBossDetailsShownSignal>().ToSingleton();
            this.injectionBinder.Bind<WorldmapOnBossDetailsHiddenSignal>().ToSingleton();
            this.injectionBinder.Bind<GetPersonalBossInfoSignal>().ToSingleton();
            this.injectionBinder.Bind<WorldmapPersonalbossRefreshNodesSignal>().ToSingleton();

            this.mediationBinder.Bind<WorldmapPersonalbossView>().To<WorldmapPersonalbossMediator>();
            this.mediationBinder.Bind<WorldmapPersonalbossNodeContainerView>().To<WorldmapPersonalbossNodeContainerMediator>();
            this.mediationBinder.Bind<WorldmapRaidbossNodeView>().To<WorldmapRaidbossNodeMediator>();
            this.mediationBinder.Bind<WorldmapPersonalbossDetailsView>().To<WorldmapPersonalbossDetailsMediator>();

            this.commandBinder.Bind<GetPersonalBossInfoSignal>().To<GetPersonalBossInfoCommand>();
            // Starting this context runs the personal-boss camera and data startup.
            this.commandBinder.Bind<StartSignal>().To<WorldMapPersonalbossStartupCommand>();
            this.commandBinder.Bind<WorldMapLoadBossDetailsSignal>().To<WorldmapRaidbossLoadDetailsCommand>();
        }
    }
}
