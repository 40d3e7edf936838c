/*
 * Sets up the navigation scene's context. It keeps the base bindings, shares one back-button
 * signal, pairs each bar and back-button view with its mediator, and runs NavStartupCommand on
 * StartSignal.
 */
using UnityEngine;
using mastermind.hol.common;
using mastermind.hol.main;
using strange.extensions.context.api;
using Assets.scripts.mastermind.hol.nav.bottombar;
using Assets.scripts.mastermind.hol.nav.topbar;
using Assets.scripts.mastermind.hol.nav.commands;
using Assets.scripts.mastermind.hol.widgets;

namespace Assets.scripts.mastermind.hol.nav
{
	public class NavContext : BaseContext
	{
		public NavContext(MonoBehaviour contextView) : base(contextView)
		{
		}

		protected override void mapBindings()
		{
			base.mapBindings();
			// CrossContext makes this one signal instance visible to other StrangeIoC contexts as
			// well as this one.
			injectionBinder.Bind<BackButtonNavSignal>().ToSingleton().CrossContext();
			mediationBinder.Bind<NavTopBarView>().To<NavTopBarMediator>();
			mediationBinder.Bind<NavBottomBarView>().To<NavBottomBarMediator>();
            mediationBinder.Bind<BackButtonWidget>().To<BackButtonWidgetMediator>();
			commandBinder.Bind<StartSignal>().To<NavStartupCommand>();
		}
	}
}
