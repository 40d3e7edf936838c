// Replacement for StrangeIoC (headless, written from the game's callers): commands bound to signals.
// Each dispatch of a bound signal makes new command objects, injects them (the dispatched values by their
// declared types, the rest from the context's injection binder) and runs Execute. By default all the
// commands of a binding start at once; InSequence starts each one when the previous has finished, i.e.
// returned from Execute without Retain, or called Release after Retain. Fail ends a sequence early.
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.signal.impl;

namespace strange.extensions.command.api
{
	public interface ICommandBinder
	{
		/// <summary>Binds a signal type; the signal object is the one the injection binder hands out.</summary>
		ICommandBinding Bind<T>();
		/// <summary>Detaches the signal type's commands, if it is bound.</summary>
		void Unbind<T>();
	}

	public interface ICommandBinding
	{
		ICommandBinding To<T>();
		ICommandBinding InSequence();
		ICommandBinding InParallel();
		/// <summary>The binding is removed when its signal is first dispatched.</summary>
		ICommandBinding Once();
	}
}

namespace strange.extensions.command.impl
{
	public class Command
	{
		[Inject]
		public IInjectionBinder injectionBinder { get; set; }

		// True between Retain and Release: the command is still working.
		internal bool retain;
		internal CommandRun run;
		internal bool finished;

		public virtual void Execute()
		{
		}

		/// <summary>Keeps the command (and a sequence it is in) waiting until Release.</summary>
		public void Retain()
		{
			retain = true;
		}

		public virtual void Release()
		{
			retain = false;
			if (run != null)
				run.Finished(this, false);
		}

		/// <summary>Ends the command; the commands after it in a sequence do not run.</summary>
		public void Fail()
		{
			retain = false;
			if (run != null)
				run.Finished(this, true);
		}
	}

	/// <summary>One dispatch of a bound signal: the commands it runs and, in a sequence, which is next.</summary>
	internal sealed class CommandRun
	{
		readonly CommandBinding binding;
		readonly List<KeyValuePair<Type, object>> values = new List<KeyValuePair<Type, object>>();
		int next;
		bool stopped;

		internal CommandRun(CommandBinding binding, Type[] types, object[] dispatched)
		{
			this.binding = binding;
			for (int i = 0; i < dispatched.Length; i++)
				values.Add(new KeyValuePair<Type, object>(types[i], dispatched[i]));
		}

		internal void Start()
		{
			if (binding.sequence)
			{
				RunNext();
				return;
			}
			foreach (var type in binding.commands.ToArray())
				Run(type);
		}

		void RunNext()
		{
			if (!stopped && next < binding.commands.Count)
				Run(binding.commands[next++]);
		}

		void Run(Type type)
		{
			var command = (Command)Activator.CreateInstance(type, true);
			Injector.Inject(command, binding.binder.injectionBinder, values);
			command.run = this;
			command.Execute();
			if (!command.retain)
				Finished(command, false);
		}

		internal void Finished(Command command, bool failed)
		{
			if (command.finished)
				return;
			command.finished = true;
			if (failed)
				stopped = true;
			if (binding.sequence)
				RunNext();
		}
	}

	public class CommandBinding : ICommandBinding
	{
		internal readonly CommandBinder binder;
		internal readonly Type signalType;
		internal readonly BaseSignal signal;
		internal readonly List<Type> commands = new List<Type>();
		internal readonly Action<object[]> react;
		internal bool sequence, once;

		internal CommandBinding(CommandBinder binder, Type signalType, BaseSignal signal)
		{
			this.binder = binder;
			this.signalType = signalType;
			this.signal = signal;
			react = React;
		}

		public ICommandBinding To<T>() { commands.Add(typeof(T)); return this; }
		public ICommandBinding InSequence() { sequence = true; return this; }
		public ICommandBinding InParallel() { sequence = false; return this; }
		public ICommandBinding Once() { once = true; return this; }

		void React(object[] dispatched)
		{
			if (once)
				binder.Unbind(this);
			new CommandRun(this, signal.valueTypes, dispatched).Start();
		}
	}

	public class CommandBinder : ICommandBinder
	{
		internal readonly InjectionBinder injectionBinder;
		readonly Dictionary<Type, CommandBinding> bindings = new Dictionary<Type, CommandBinding>();

		internal CommandBinder(InjectionBinder injectionBinder) { this.injectionBinder = injectionBinder; }

		public ICommandBinding Bind<T>()
		{
			var type = typeof(T);
			CommandBinding binding;
			if (bindings.TryGetValue(type, out binding))
				return binding;
			// The signal the commands hang on is the one injected elsewhere (a shared one if bound
			// CrossContext); a signal nobody bound becomes a singleton of this context.
			if (injectionBinder.Find(type, null) == null)
				injectionBinder.Bind(type).ToSingleton();
			var signal = injectionBinder.GetInstance(type, null) as BaseSignal;
			if (signal == null)
				throw new ArgumentException("commandBinder binds signals only, not " + type);
			binding = new CommandBinding(this, type, signal);
			signal.AddCommandListener(binding.react);
			bindings[type] = binding;
			return binding;
		}

		public void Unbind<T>()
		{
			CommandBinding binding;
			if (bindings.TryGetValue(typeof(T), out binding))
				Unbind(binding);
		}

		internal void Unbind(CommandBinding binding)
		{
			binding.signal.RemoveCommandListener(binding.react);
			bindings.Remove(binding.signalType);
		}

		/// <summary>Detaches every binding, so shared signals stop running this context's commands.</summary>
		internal void UnbindAll()
		{
			foreach (var binding in new List<CommandBinding>(bindings.Values))
				Unbind(binding);
		}
	}
}
