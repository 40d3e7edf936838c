// Replacement for StrangeIoC (headless, written from the game's callers): views and mediators.
// A View that wakes (Awake, or Start as the last try) walks up its parents to the nearest ContextView
// with a context and registers there, with the active views below it that have not registered yet
// (Unity wakes an inactive one only when it is activated); the context injects each such view and,
// for each mediator type bound
// to the view's type, adds that Mediator component to the view's GameObject, injects it (the view by
// its type, the rest from the context) and calls OnRegister. OnActivate/OnDeactivate follow the
// mediator being enabled and active in the hierarchy (re-checked when its context is activated or
// deactivated); OnRemove comes when the view is destroyed.
using System;
using System.Collections.Generic;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using UnityEngine;

namespace strange.extensions.mediation.api
{
	public interface IMediationBinder
	{
		IMediationBinding Bind<T>();
	}

	public interface IMediationBinding
	{
		/// <summary>Adds a mediator type; a view type may have several.</summary>
		IMediationBinding To<T>();
	}
}

namespace strange.extensions.mediation.impl
{
	public class View : MonoBehaviour
	{
		/// <summary>When false, a view that finds no context at Start is left alone.</summary>
		[field: NonSerialized]
		public bool requiresContext { get; set; } = true;

		public bool autoRegisterWithContext { get { return true; } }

		[field: NonSerialized]
		public bool registeredWithContext { get; set; }

		[NonSerialized]
		IContext registeredContext;

		protected virtual void Awake()
		{
			if (autoRegisterWithContext && !registeredWithContext)
				bubbleToContext(this, true, false);
		}

		protected virtual void Start()
		{
			if (autoRegisterWithContext && !registeredWithContext)
				bubbleToContext(this, true, true);
		}

		/// <summary>Per-frame hook the game's views extend (and call as base.Update()).</summary>
		protected virtual void Update()
		{
		}

		protected virtual void OnDestroy()
		{
			bubbleToContext(this, false, false);
		}

		/// <summary>
		/// Adds the view to (or removes it from) the context of the nearest ContextView above it. On the
		/// final try a view that needs a context and found none goes to the first context.
		/// </summary>
		protected virtual void bubbleToContext(MonoBehaviour view, bool toAdd, bool finalTry)
		{
			if (!toAdd)
			{
				if (registeredContext != null)
					registeredContext.RemoveView(view);
				registeredContext = null;
				return;
			}
			IContext context = null;
			for (var t = view.transform; t != null && context == null; t = t.parent)
			{
				var contextView = t.GetComponent<ContextView>();
				if (contextView != null)
					context = contextView.context;
			}
			if (context == null && finalTry && requiresContext)
			{
				context = Context.firstContext;
				if (context == null)
					Debug.LogWarning("View " + view.name + " found no context to register with");
			}
			if (context == null)
				return;
			var asView = view as View;
			if (asView != null)
				asView.MarkRegistered(context);
			context.AddView(view);
		}

		internal void MarkRegistered(IContext context)
		{
			registeredContext = context;
			registeredWithContext = true;
		}
	}

	public class Mediator : MonoBehaviour
	{
		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }

		[NonSerialized] internal bool registered, removed, active;

		public virtual void OnRegister()
		{
		}

		public virtual void OnRemove()
		{
		}

		/// <summary>Called when the registered mediator is (or becomes) enabled in an active hierarchy.</summary>
		protected virtual void OnActivate()
		{
		}

		protected virtual void OnDeactivate()
		{
		}

		void OnEnable()
		{
			SetActive(true);
		}

		void OnDisable()
		{
			SetActive(false);
		}

		internal void SetActive(bool on)
		{
			on = on && registered && !removed && isActiveAndEnabled;
			if (on == active)
				return;
			active = on;
			if (on)
				OnActivate();
			else
				OnDeactivate();
		}
	}

	public class MediationBinding : IMediationBinding
	{
		internal readonly List<Type> mediators = new List<Type>();

		public IMediationBinding To<T>()
		{
			mediators.Add(typeof(T));
			return this;
		}
	}

	public class MediationBinder : IMediationBinder
	{
		readonly InjectionBinder injectionBinder;
		readonly Dictionary<Type, MediationBinding> bindings = new Dictionary<Type, MediationBinding>();
		readonly Dictionary<MonoBehaviour, List<Mediator>> mediated = new Dictionary<MonoBehaviour, List<Mediator>>(ReferenceEqualityComparer.Instance);

		internal MediationBinder(InjectionBinder injectionBinder) { this.injectionBinder = injectionBinder; }

		public IMediationBinding Bind<T>()
		{
			MediationBinding binding;
			if (!bindings.TryGetValue(typeof(T), out binding))
				bindings[typeof(T)] = binding = new MediationBinding();
			return binding;
		}

		/// <summary>
		/// Injects and mediates the view and, before it, the active views below it that are not
		/// registered yet; they join the same context.
		/// </summary>
		internal void Register(MonoBehaviour view, IContext context)
		{
			var children = view.GetComponentsInChildren<View>(true);
			for (int i = children.Length - 1; i >= 0; i--)
			{
				var child = children[i];
				if (ReferenceEquals(child, view) || child.registeredWithContext || !child.gameObject.activeInHierarchy)
					continue;
				child.MarkRegistered(context);
				try
				{
					Mediate(child);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			Mediate(view);
		}

		void Mediate(MonoBehaviour view)
		{
			Injector.InjectOnce(view, injectionBinder);
			MediationBinding binding;
			if (mediated.ContainsKey(view) || !bindings.TryGetValue(view.GetType(), out binding))
				return;
			var list = new List<Mediator>();
			mediated[view] = list;
			var offered = new List<KeyValuePair<Type, object>> { new KeyValuePair<Type, object>(view.GetType(), view) };
			foreach (var type in binding.mediators)
			{
				// A mediator component copied along with its view (Instantiate) is taken over, not doubled.
				Mediator mediator = null;
				foreach (var c in view.GetComponents(type))
				{
					var m = c as Mediator;
					if (m != null && !m.registered && !m.removed)
						mediator = m;
				}
				if (mediator == null)
					mediator = (Mediator)view.gameObject.AddComponent(type);
				list.Add(mediator);
				Injector.Inject(mediator, injectionBinder, offered);
				mediator.registered = true;
				mediator.OnRegister();
				mediator.SetActive(true);
			}
		}

		internal void Unregister(MonoBehaviour view)
		{
			List<Mediator> list;
			if (!mediated.TryGetValue(view, out list))
				return;
			mediated.Remove(view);
			foreach (var mediator in list)
			{
				mediator.SetActive(false);
				mediator.removed = true;
				mediator.OnRemove();
				UnityEngine.Object.Destroy(mediator);
			}
		}

		internal void SetActive(bool on)
		{
			foreach (var list in new List<List<Mediator>>(mediated.Values))
				foreach (var mediator in list)
					mediator.SetActive(on);
		}
	}
}
