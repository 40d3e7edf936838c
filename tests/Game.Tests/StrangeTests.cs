using System.Collections.Generic;
using mastermind.hol.common;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The StrangeIoC replacement as the game's contexts use it: startup and sequenced commands,
	/// injection of dispatched values and named bindings, and views getting their mediators.
	/// </summary>
	[Collection("Engine")]
	public class StrangeTests
	{
		public class Trace
		{
			public readonly List<string> Lines = new List<string>();
			public Command Held;
		}

		public class StepSignal : Signal<string> { }
		public class CountSignal : Signal<int, string> { }

		public class RetainingCommand : Command
		{
			[Inject] public Trace Trace { get; set; }
			[Inject] public string Text { get; set; }

			public override void Execute()
			{
				Trace.Lines.Add("retain " + Text);
				Retain();
				Trace.Held = this;
			}
		}

		public class FailingCommand : Command
		{
			[Inject] public Trace Trace { get; set; }

			public override void Execute()
			{
				Trace.Lines.Add("fail");
				Fail();
			}
		}

		public class LastCommand : Command
		{
			[Inject] public Trace Trace { get; set; }

			public override void Execute() { Trace.Lines.Add("last"); }
		}

		public class CountCommand : Command
		{
			[Inject("Log")] public Trace Trace { get; set; }
			[Inject] public int Count { get; set; }
			[Inject] public string Label { get; set; }

			public override void Execute() { Trace.Lines.Add(Label + "=" + Count); }
		}

		public class StartupCommand : Command
		{
			[Inject("Log")] public Trace Trace { get; set; }
			[Inject] public StartSignalParams Params { get; set; }

			public override void Execute() { Trace.Held = this; Trace.Lines.Add("started " + (Params != null)); }
		}

		/// <summary>A context mapped and launched by hand, as SceneManager does with content scenes.</summary>
		public class TestContext : SignalContext
		{
			readonly Trace _trace;

			public TestContext(MonoBehaviour view, Trace trace)
				: base(view, ContextStartupFlags.MANUAL_MAPPING | ContextStartupFlags.MANUAL_LAUNCH)
			{
				_trace = trace;
			}

			protected override void mapBindings()
			{
				base.mapBindings();
				injectionBinder.Bind<Trace>().ToValue(_trace);
				injectionBinder.Bind<Trace>().ToValue(_trace).ToName("Log").CrossContext();
				injectionBinder.Bind<StepSignal>().ToSingleton();
				commandBinder.Bind<StepSignal>().To<RetainingCommand>().To<FailingCommand>().To<LastCommand>().InSequence();
				commandBinder.Bind<StartSignal>().To<StartupCommand>();
				mediationBinder.Bind<TestView>().To<TestMediator>();
			}
		}

		/// <summary>A context that binds only commands; its named Trace comes from the first context.</summary>
		public class OtherContext : SignalContext
		{
			public OtherContext(MonoBehaviour view) : base(view) { }

			protected override void mapBindings()
			{
				base.mapBindings();
				commandBinder.Bind<CountSignal>().To<CountCommand>();
			}
		}

		public class TestView : View { }

		public class TestMediator : Mediator
		{
			[Inject] public TestView View { get; set; }
			[Inject] public Trace Trace { get; set; }

			public override void OnRegister() { Trace.Lines.Add("register " + (View != null)); }
			public override void OnRemove() { Trace.Lines.Add("remove"); }
		}

		static TestContext MakeContext(string name, Trace trace, out GameObject root)
		{
			root = new GameObject(name);
			var contextView = root.AddComponent<ContextView>();
			var context = new TestContext(contextView, trace);
			contextView.context = context;
			return context;
		}

		static void Dispose(params GameObject[] roots)
		{
			foreach (var root in roots)
				Object.Destroy(root);
			Engine.Step();
		}

		[Fact]
		public void SequenceWaitsForRetainedCommandAndStopsOnFail()
		{
			var trace = new Trace();
			GameObject root;
			var context = MakeContext("SequenceContext", trace, out root);
			context.Start();

			context.injectionBinder.GetInstance<StepSignal>().Dispatch("a");
			Assert.Equal(new[] { "retain a" }, trace.Lines);

			trace.Held.Release();
			Assert.Equal(new[] { "retain a", "fail" }, trace.Lines);

			Dispose(root);
		}

		[Fact]
		public void LaunchAndDispatchInjectValuesByTypeAndNamedCrossContextBindings()
		{
			var trace = new Trace();
			GameObject root, otherRoot;
			var context = MakeContext("FirstContext", trace, out root);
			Assert.Same(context, Context.firstContext);
			context.Start();
			var startParams = new StartSignalParams();
			((ISignalContext)context).Launch(startParams);
			Assert.Same(startParams, ((StartupCommand)trace.Held).Params);

			otherRoot = new GameObject("OtherContext");
			var otherView = otherRoot.AddComponent<ContextView>();
			var other = new OtherContext(otherView);
			other.injectionBinder.GetInstance<CountSignal>().Dispatch(3, "hits");
			Assert.Equal(new[] { "started True", "hits=3" }, trace.Lines);

			Dispose(otherRoot, root);
			Assert.Null(Context.firstContext);
		}

		[Fact]
		public void ViewInsideContextGetsMediatorWithViewThenOnRemove()
		{
			var trace = new Trace();
			GameObject root;
			var context = MakeContext("ViewContext", trace, out root);
			var child = new GameObject("Panel");
			child.transform.parent = root.transform;
			// A hidden view below it never wakes by itself; it is mediated along with the view above it.
			var hidden = new GameObject("Hidden");
			hidden.transform.parent = child.transform;
			hidden.SetActive(false);
			var hiddenView = hidden.AddComponent<TestView>();
			var view = child.AddComponent<TestView>();
			// The view woke before the context mapped its bindings; it is mediated on Start.
			Assert.Null(child.GetComponent<TestMediator>());
			context.Start();

			var mediator = child.GetComponent<TestMediator>();
			Assert.NotNull(mediator);
			Assert.Same(view, mediator.View);
			Assert.Same(hiddenView, hidden.GetComponent<TestMediator>().View);
			Assert.Equal(new[] { "register True", "register True" }, trace.Lines);

			Object.Destroy(child);
			Engine.Step();
			Assert.Equal("remove", trace.Lines[trace.Lines.Count - 1]);
			Dispose(root);
		}
	}
}
