/*
 * Sets up the normal world map's bindings on top of the shared world map context.
 */
using mastermind.hol.gamedata.models;
using Assets.scripts.mastermind.hol.worldmap.common;
using Assets.scripts.mastermind.hol.worldmap.ui;
using UnityEngine;

namespace mastermind.hol.worldmap
{
	public class WorldMapNormalContext : WorldMapContext {

		public WorldMapNormalContext (MonoBehaviour contextView) : base(contextView) 
		{
            
        }

		/// <summary>
        /// Maps the bindings.
        /// </summary>
	    protected override void mapBindings()
	    {
            // The base bindings go first, and the normal-map node mediators and commands are added
            // after them. The start signal runs WorldMapNormalStartupCommand, and the single-act
            // signal runs WorldMapLoadActCommand.
            base.mapBindings();

            mediationBinder.Bind<WorldMapNodeContainerView>().To<WorldMapNormalNodeContainerMediator>();
            mediationBinder.Bind<WorldMapNormalNodeView>().To<WorldMapNormalNodeMediator>();

            commandBinder.Bind<WorldMapLoadActSignal>().To<Assets.scripts.mastermind.hol.worldmap.commands.WorldMapLoadActCommand>();
            commandBinder.Bind<mastermind.hol.common.StartSignal>().To<Assets.scripts.mastermind.hol.worldmap.WorldMapNormalStartupCommand>();
        }
	}
}
