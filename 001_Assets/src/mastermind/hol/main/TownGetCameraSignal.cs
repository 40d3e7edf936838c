/*
 * StrangeIoC signal carrying an Action<Camera> callback that a listener can invoke to return a
 * Camera.
 */
using System;
using UnityEngine;
using strange.extensions.signal.impl;

namespace mastermind.hol.main
{
	public class TownGetCameraSignal : Signal<Action<Camera>>
	{
	}
}
