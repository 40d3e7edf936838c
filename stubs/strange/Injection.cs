// Replacement for StrangeIoC (headless, written from the game's callers): the injection binder.
// Bindings are keyed by type and optional name (string or enum). A context's binder looks in its own
// bindings first, then in the cross-context binder shared from the first context.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using strange.extensions.injector;
using strange.extensions.injector.api;

namespace strange.extensions.injector
{
	public class InjectionException : Exception
	{
		public InjectionException(string message) : base(message) { }
	}
}

namespace strange.extensions.injector.api
{
	public interface IInjectionBinder
	{
		IInjectionBinding Bind<T>();
		IInjectionBinding GetBinding<T>();
		IInjectionBinding GetBinding<T>(object name);
		void Unbind<T>();
		void Unbind<T>(object name);
		T GetInstance<T>();
	}

	public interface IInjectionBinding
	{
		/// <summary>Instances are made of the given concrete type (default: the bound type itself).</summary>
		IInjectionBinding To<T>();
		/// <summary>This very object is handed out on every injection (injected once itself).</summary>
		IInjectionBinding ToValue(object value);
		/// <summary>One instance is made on first use and then shared.</summary>
		IInjectionBinding ToSingleton();
		IInjectionBinding ToName(object name);
		/// <summary>Moves the binding into the binder shared by every context.</summary>
		IInjectionBinding CrossContext();
	}
}

namespace strange.extensions.injector.impl
{
	public class InjectionBinding : IInjectionBinding
	{
		internal readonly Type key;
		internal object name;
		internal InjectionBinder owner;
		// The binding this one replaced at its key; put back if this one moves away (ToName, CrossContext).
		internal InjectionBinding displaced;
		Type concrete;
		object value;
		bool hasValue, singleton, hasInstance;
		object instance;

		internal InjectionBinding(Type key) { this.key = key; }

		public IInjectionBinding To<T>() { concrete = typeof(T); return this; }
		public IInjectionBinding ToValue(object value) { this.value = value; hasValue = true; return this; }
		public IInjectionBinding ToSingleton() { singleton = true; return this; }

		public IInjectionBinding ToName(object name)
		{
			var binder = owner;
			binder.Withdraw(this);
			this.name = name;
			binder.Register(this);
			return this;
		}

		public IInjectionBinding CrossContext()
		{
			var cross = owner.crossContextBinder;
			if (cross != null)
			{
				owner.Withdraw(this);
				cross.Register(this);
			}
			return this;
		}

		/// <summary>The object this binding hands out; new objects are injected by the asking binder.</summary>
		internal object GetInstance(InjectionBinder asking)
		{
			if (hasValue)
			{
				Injector.InjectOnce(value, asking);
				return value;
			}
			if (singleton && hasInstance)
				return instance;
			var type = concrete ?? key;
			if (type.IsAbstract || type.IsInterface)
				throw new InjectionException("Cannot make an instance of " + type + " (bound for " + key + "): bind it To a concrete type or ToValue");
			var made = Activator.CreateInstance(type, true);
			if (singleton)
			{
				// Stored before injecting so members that inject this binding back get the same object.
				instance = made;
				hasInstance = true;
			}
			Injector.Inject(made, asking, null);
			return made;
		}
	}

	public class InjectionBinder : IInjectionBinder
	{
		readonly Dictionary<(Type, object), InjectionBinding> bindings = new Dictionary<(Type, object), InjectionBinding>();

		/// <summary>The binder shared by every context (held by the first context); null for that binder itself.</summary>
		internal InjectionBinder crossContextBinder;

		public IInjectionBinding Bind<T>() { return Bind(typeof(T)); }

		internal InjectionBinding Bind(Type type)
		{
			var binding = new InjectionBinding(type);
			Register(binding);
			return binding;
		}

		internal void Register(InjectionBinding binding)
		{
			var key = (binding.key, binding.name);
			bindings.TryGetValue(key, out binding.displaced);
			bindings[key] = binding;
			binding.owner = this;
		}

		internal void Withdraw(InjectionBinding binding)
		{
			var key = (binding.key, binding.name);
			InjectionBinding current;
			if (bindings.TryGetValue(key, out current) && current == binding)
			{
				if (binding.displaced != null)
					bindings[key] = binding.displaced;
				else
					bindings.Remove(key);
			}
			binding.displaced = null;
		}

		public IInjectionBinding GetBinding<T>() { return Find(typeof(T), null); }
		public IInjectionBinding GetBinding<T>(object name) { return Find(typeof(T), name); }

		internal InjectionBinding Find(Type type, object name)
		{
			InjectionBinding binding;
			if (bindings.TryGetValue((type, name), out binding))
				return binding;
			return crossContextBinder != null ? crossContextBinder.Find(type, name) : null;
		}

		public void Unbind<T>() { Unbind(typeof(T), null); }
		public void Unbind<T>(object name) { Unbind(typeof(T), name); }

		/// <summary>Removes this context's binding, or else the shared one it sees.</summary>
		void Unbind(Type type, object name)
		{
			if (!bindings.Remove((type, name)) && crossContextBinder != null)
				crossContextBinder.bindings.Remove((type, name));
		}

		public T GetInstance<T>() { return (T)GetInstance(typeof(T), null); }

		internal object GetInstance(Type type, object name)
		{
			var binding = Find(type, name);
			if (binding == null)
				throw new InjectionException("No binding for " + type + (name != null ? " named " + name : ""));
			return binding.GetInstance(this);
		}

		internal bool Has(Type type) { return Find(type, null) != null; }
	}

	/// <summary>Fills [Inject] properties and fields, then runs [PostConstruct] methods.</summary>
	internal static class Injector
	{
		sealed class Member
		{
			public Type type;
			public object name;
			public bool named;
			public Action<object, object> set;
		}

		sealed class Plan
		{
			public readonly List<Member> members = new List<Member>();
			public readonly List<MethodInfo> postConstructs = new List<MethodInfo>();
		}

		static readonly Dictionary<Type, Plan> plans = new Dictionary<Type, Plan>();
		static readonly ConditionalWeakTable<object, object> injectedOnce = new ConditionalWeakTable<object, object>();

		/// <summary>Injects an object that lives on (a bound value, a view) only the first time.</summary>
		internal static void InjectOnce(object target, InjectionBinder binder)
		{
			if (target == null)
				return;
			object seen;
			if (injectedOnce.TryGetValue(target, out seen))
				return;
			injectedOnce.Add(target, null);
			Inject(target, binder, null);
		}

		/// <summary>
		/// extras: values offered by type for unnamed members (a signal's dispatched values, a mediator's view).
		/// An extra of exactly the member's type wins over the binder; one of a derived type is used only
		/// when the binder has nothing for the member's type.
		/// </summary>
		internal static void Inject(object target, InjectionBinder binder, IList<KeyValuePair<Type, object>> extras)
		{
			var plan = PlanFor(target.GetType());
			foreach (var member in plan.members)
				member.set(target, Resolve(member, binder, extras, target));
			foreach (var method in plan.postConstructs)
				method.Invoke(target, null);
		}

		static object Resolve(Member member, InjectionBinder binder, IList<KeyValuePair<Type, object>> extras, object target)
		{
			if (!member.named && extras != null)
			{
				foreach (var extra in extras)
					if (extra.Key == member.type)
						return extra.Value;
				if (!binder.Has(member.type))
					foreach (var extra in extras)
						if (member.type.IsAssignableFrom(extra.Key))
							return extra.Value;
			}
			if (binder.Find(member.type, member.named ? member.name : null) == null)
				throw new InjectionException(target.GetType() + " needs " + member.type
					+ (member.named ? " named " + member.name : "") + " but nothing is bound for it");
			return binder.GetInstance(member.type, member.named ? member.name : null);
		}

		static Plan PlanFor(Type type)
		{
			Plan plan;
			if (plans.TryGetValue(type, out plan))
				return plan;
			plan = new Plan();
			var seen = new HashSet<string>();
			var chain = new List<Type>();
			for (var t = type; t != null && t != typeof(object); t = t.BaseType)
				chain.Insert(0, t);
			// Most-derived declarations first, so an overriding property or method is taken once.
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (int i = chain.Count - 1; i >= 0; i--)
			{
				foreach (var p in chain[i].GetProperties(flags))
				{
					var inject = p.GetCustomAttribute<Inject>();
					if (inject == null || !seen.Add("p:" + p.Name))
						continue;
					var setter = p.GetSetMethod(true);
					if (setter == null)
						continue;
					plan.members.Add(new Member { type = p.PropertyType, name = inject.name, named = inject.name != null,
						set = (o, v) => setter.Invoke(o, new[] { v }) });
				}
				foreach (var f in chain[i].GetFields(flags))
				{
					var inject = f.GetCustomAttribute<Inject>();
					if (inject == null)
						continue;
					plan.members.Add(new Member { type = f.FieldType, name = inject.name, named = inject.name != null,
						set = f.SetValue });
				}
			}
			// [PostConstruct] methods run base class first.
			var methodNames = new HashSet<string>();
			foreach (var t in chain)
				foreach (var m in t.GetMethods(flags))
					if (m.GetParameters().Length == 0 && m.GetCustomAttribute<PostConstruct>() != null && methodNames.Add(m.Name))
						plan.postConstructs.Add(m);
			plans[type] = plan;
			return plan;
		}
	}
}
