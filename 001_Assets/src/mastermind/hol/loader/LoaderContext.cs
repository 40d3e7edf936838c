/*
 * Loader bindings added to those mapped by SignalContext: StartSignal runs LoaderStartupCommand
 * once, and each LoadingBarView gets a LoadingBarMediator.
 */
using mastermind.hol.common;
using Assets.scripts.mastermind.hol.loader.view;

namespace mastermind.hol.loader
{
	public class LoaderContext : SignalContext
	{
		public LoaderContext(UnityEngine.MonoBehaviour contextView) : base(contextView) { }

		protected override void mapBindings()
		{
			base.mapBindings();

			// Once removes the binding after the command's first run.
			commandBinder.Bind<StartSignal>().To<Assets.scripts.mastermind.hol.loader.LoaderStartupCommand>().Once();
			mediationBinder.Bind<LoadingBarView>().To<LoadingBarMediator>();
		}
	}
}
