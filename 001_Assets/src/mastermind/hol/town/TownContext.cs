/*
 * Adds town bindings on top of ContentContext, whose bindings are mapped first. The two signals
 * are singletons, so every injection shares one instance. StartSignal runs TownStartupCommand, and
 * town views are mapped to their mediators.
 */
using Assets.scripts.mastermind.hol.common;
using UnityEngine;

namespace mastermind.hol.town
{
	public class TownContext : ContentContext
	{
		public TownContext(MonoBehaviour contextView) : base(contextView) {}

		protected override void mapBindings()
		{
			base.mapBindings();

			injectionBinder.Bind<TownInteractablesLocationSignal>().ToSingleton();
			injectionBinder.Bind<TownGetInteractablesLocations>().ToSingleton();
			
            commandBinder.Bind<mastermind.hol.common.StartSignal>().To<TownStartupCommand>();
			
			mediationBinder.Bind<TownView>().To<TownMediator>();
			mediationBinder.Bind<Assets.scripts.mastermind.hol.town.TownNodeContainerView>().To<Assets.scripts.mastermind.hol.town.TownNodeContainerMediator>();
		}
	}
}
