using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.context.impl;

namespace mastermind.hol.common
{
	/// <summary>
	/// Base of the game's contexts. Launching the context dispatches its own StartSignal, so the
	/// startup commands a context binds with commandBinder.Bind&lt;StartSignal&gt;() run on each launch.
	/// A context built with automatic startup launches once with empty params as soon as its bindings
	/// are mapped; SceneManager launches it again with the params of each scene load.
	/// </summary>
	public class SignalContext : MVCSContext, ISignalContext
	{
		public SignalContext(MonoBehaviour contextView) : base(contextView)
		{
		}

		public SignalContext(MonoBehaviour contextView, ContextStartupFlags flags) : base(contextView, flags)
		{
		}

		protected override void mapBindings()
		{
			base.mapBindings();

			// One StartSignal per context, bound before the subclasses attach their startup commands,
			// so launching one context never starts another.
			injectionBinder.Bind<StartSignal>().ToSingleton();
		}

		public override void Launch()
		{
			Launch(new StartSignalParams());
		}

		public void Launch(StartSignalParams startSignalParams)
		{
			injectionBinder.GetInstance<StartSignal>().Dispatch(startSignalParams);
		}
	}
}
