// Replacement for StrangeIoC (headless, written from the game's callers): contexts and ContextView.
// A context is made by its ContextView (a MonoBehaviour on the scene root). Unless the startup flags say
// MANUAL_MAPPING it maps its bindings at once, and unless they say MANUAL_LAUNCH it then launches.
// Start maps the bindings only the first time it is called, so a scene activated again keeps them.
// The first context made is Context.firstContext; its binder holds the CrossContext bindings that every
// later context sees behind its own.
using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace strange.extensions.context.api
{
	[Flags]
	public enum ContextStartupFlags
	{
		AUTOMATIC = 0,
		MANUAL_MAPPING = 1,
		MANUAL_LAUNCH = 2,
	}

	/// <summary>Names of the bindings every context makes for itself.</summary>
	public enum ContextKeys
	{
		/// <summary>The context's root GameObject.</summary>
		CONTEXT_VIEW,
	}

	public interface IContext
	{
		IContext Start();
		void Launch();
		/// <summary>The context's scene is shown again: its mediators in active objects are activated.</summary>
		void Activate();
		/// <summary>The context's scene is hidden: its mediators are deactivated.</summary>
		void Deactivate();
		/// <summary>The ContextView is gone.</summary>
		void OnRemove();
		void AddView(MonoBehaviour view);
		void RemoveView(MonoBehaviour view);
	}
}

namespace strange.extensions.context.impl
{
	public class Context : IContext
	{
		public static IContext firstContext;

		readonly ContextStartupFlags flags;

		/// <summary>True once Start has mapped the bindings.</summary>
		protected bool isStarted { get; private set; }

		public GameObject contextView { get; private set; }

		public Context(MonoBehaviour view) : this(view, ContextStartupFlags.AUTOMATIC)
		{
		}

		public Context(MonoBehaviour view, ContextStartupFlags flags)
		{
			if (firstContext == null)
				firstContext = this;
			this.flags = flags;
			contextView = view.gameObject;
			addCoreComponents();
			if ((flags & ContextStartupFlags.MANUAL_MAPPING) == 0)
				Start();
		}

		protected virtual void addCoreComponents()
		{
		}

		protected virtual void mapBindings()
		{
		}

		protected virtual void postBindings()
		{
		}

		public virtual IContext Start()
		{
			if (isStarted)
				return this;
			isStarted = true;
			mapBindings();
			postBindings();
			if ((flags & ContextStartupFlags.MANUAL_LAUNCH) == 0)
				Launch();
			return this;
		}

		public virtual void Launch()
		{
		}

		public virtual void Activate()
		{
		}

		public virtual void Deactivate()
		{
		}

		public virtual void OnRemove()
		{
			if (firstContext == this)
				firstContext = null;
		}

		public virtual void AddView(MonoBehaviour view)
		{
		}

		public virtual void RemoveView(MonoBehaviour view)
		{
		}
	}

	/// <summary>A context with injection, signal-command and mediation binders.</summary>
	public class MVCSContext : Context
	{
		InjectionBinder injection, crossContextBinder;
		CommandBinder commands;
		MediationBinder mediation;
		readonly List<MonoBehaviour> waitingViews = new List<MonoBehaviour>();

		public IInjectionBinder injectionBinder { get { return injection; } }
		public ICommandBinder commandBinder { get { return commands; } }
		public IMediationBinder mediationBinder { get { return mediation; } }

		public MVCSContext(MonoBehaviour view) : base(view)
		{
		}

		public MVCSContext(MonoBehaviour view, ContextStartupFlags flags) : base(view, flags)
		{
		}

		protected override void addCoreComponents()
		{
			injection = new InjectionBinder();
			var first = firstContext as MVCSContext;
			if (first == this)
				crossContextBinder = new InjectionBinder();
			injection.crossContextBinder = first != null ? first.crossContextBinder : null;
			commands = new CommandBinder(injection);
			mediation = new MediationBinder(injection);
			injection.Bind<GameObject>().ToValue(contextView).ToName(ContextKeys.CONTEXT_VIEW);
			injection.Bind<IInjectionBinder>().ToValue(injection);
		}

		/// <summary>
		/// Views that woke before the bindings were mapped get their mediators now, the deepest first
		/// (as Register mediates the views below a view before it); one that fails is logged, as its
		/// own Awake would have been, and the rest still go on.
		/// </summary>
		protected override void postBindings()
		{
			var views = waitingViews.OrderByDescending(x => Depth(x.transform)).ToArray();
			waitingViews.Clear();
			foreach (var view in views)
			{
				try
				{
					mediation.Register(view, this);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		static int Depth(Transform t)
		{
			int depth = 0;
			for (; t != null; t = t.parent)
				depth++;
			return depth;
		}

		public override void AddView(MonoBehaviour view)
		{
			if (isStarted)
				mediation.Register(view, this);
			else if (!waitingViews.Contains(view))
				waitingViews.Add(view);
		}

		public override void RemoveView(MonoBehaviour view)
		{
			waitingViews.Remove(view);
			mediation.Unregister(view);
		}

		public override void Activate()
		{
			mediation.SetActive(true);
		}

		public override void Deactivate()
		{
			mediation.SetActive(false);
		}

		/// <summary>Detaches this context's commands from signals, which other contexts may share.</summary>
		public override void OnRemove()
		{
			commands.UnbindAll();
			base.OnRemove();
		}
	}

	/// <summary>The MonoBehaviour on a scene root that makes and holds the scene's context.</summary>
	public class ContextView : MonoBehaviour
	{
		[field: NonSerialized]
		public IContext context { get; set; }

		protected virtual void OnDestroy()
		{
			if (context != null)
				context.OnRemove();
		}
	}
}
