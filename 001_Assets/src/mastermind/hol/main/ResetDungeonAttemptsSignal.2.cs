using UnityEngine;
using strange.extensions.context.impl;
using strange.extensions.signal.impl;

namespace mastermind.hol.main
{
	/// <summary>
	/// StrangeIoC signal carrying one int; listeners must take a single int parameter in that
	/// order.
	/// </summary>
	public class ResetDungeonAttemptsSignal : Signal<int>
	{
	}
}
