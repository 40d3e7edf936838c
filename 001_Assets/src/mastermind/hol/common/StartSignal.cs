/*
 * Declares StartSignal and its parameter type StartSignalParams, which has no fields.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace mastermind.hol.common
{
	public class StartSignalParams
	{
	}

	public class StartSignal : Signal<StartSignalParams>
	{
	}
}
