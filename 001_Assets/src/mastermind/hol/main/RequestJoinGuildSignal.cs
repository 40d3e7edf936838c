/*
 * StrangeIoC signal whose dispatch passes one string argument to its listeners.
 */
using UnityEngine;
using strange.extensions.context.impl;
using strange.extensions.signal.impl;

namespace mastermind.hol.main
{
	public class RequestJoinGuildSignal : Signal<string>
	{
	}
}
