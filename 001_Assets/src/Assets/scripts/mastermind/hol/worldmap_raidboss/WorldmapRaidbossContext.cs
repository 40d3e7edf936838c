/*
 * Defines the signals shared by the boss world map screens and the injection context of the raid
 * boss world map. mapBindings keeps the base bindings and adds three of these signals as
 * singletons. It pairs four raid boss views with their mediators and routes the start and
 * load-details signals to commands.
 */
using Assets.scripts.mastermind.hol.common.commands;
using Assets.scripts.mastermind.hol.worldmap.common;
using Assets.scripts.mastermind.hol.worldmap_raidboss.commands;
using Assets.scripts.mastermind.hol.worldmap_raidboss.views;
using mastermind.hol.common;
using mastermind.hol.gamedata.models.dungeon;
using UnityEngine;
using strange.extensions.signal.impl;
using Assets.scripts.mastermind.hol.worldmap_raidboss.models;

namespace Assets.scripts.mastermind.hol.worldmap_raidboss
{
	/// <summary>
	/// Carries the list model, the battle and the world location, the same three values the details
	/// views' Populate takes.
	/// </summary>
	public class WorldMapLoadBossDetailsSignal : Signal<IBossListDisplayModel, IBossBattleDisplayModel, IStaticWorldLocation>
    {
    }

    public class WorldmapOnBossDetailsHiddenSignal : Signal
    { }

	public class WorldMapOnBossDetailsShownSignal : Signal<IBossBattleDisplayModel>
    { }

    public class WorldMapRaidbossRefreshNodesSignal : Signal
    { }

	public class WorldmapRaidbossContext : WorldMapContext
	{
		public WorldmapRaidbossContext(MonoBehaviour contextView) : base(contextView)
		{
		}

		override protected void mapBindings()
		{
			// Base bindings first, so the additions below extend the shared world map setup.
			base.mapBindings();

			// As singletons, every injected dispatcher and listener shares one signal instance.
			injectionBinder.Bind<WorldMapOnBossDetailsShownSignal>().ToSingleton();
			injectionBinder.Bind<WorldmapOnBossDetailsHiddenSignal>().ToSingleton();

		    injectionBinder.Bind<WorldMapRaidbossRefreshNodesSignal>().ToSingleton();
            
			mediationBinder.Bind<WorldmapRaidbossView>().To<WorldmapRaidbossMediator>();
			mediationBinder.Bind<WorldmapRaidbossNodeContainerView>().To<WorldmapRaidbossNodeContainerMediator>();
			mediationBinder.Bind<WorldmapRaidbossNodeView>().To<WorldmapRaidbossNodeMediator>();
			mediationBinder.Bind<WorldmapRaidbossDetailsView>().To<WorldmapRaidbossDetailsMediator>();

			commandBinder.Bind<StartSignal>().To<WorldmapRaidbossStartupCommand>();

			commandBinder.Bind<WorldMapLoadBossDetailsSignal>().To<WorldmapRaidbossLoadDetailsCommand>();
		}
	}
}
