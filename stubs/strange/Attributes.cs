// Replacement for StrangeIoC (headless, written from the game's callers): the injection attributes.
// Strange declares them outside any namespace, so game files use [Inject] without a using.
using System;

/// <summary>Marks a property or field to be filled by the injection binder, by type and optional name.</summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class Inject : Attribute
{
	public object name { get; private set; }

	public Inject() { }

	/// <summary>Named injection: the binding made with ToName(name) (string or enum) is used.</summary>
	public Inject(object name) { this.name = name; }
}

/// <summary>Marks a method to run once all [Inject] members of the object are filled.</summary>
[AttributeUsage(AttributeTargets.Method)]
public class PostConstruct : Attribute
{
}
