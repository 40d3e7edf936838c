/*
 * Declares a StrangeIoC signal that carries a BackButtonNav value to its listeners.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using Assets.scripts.mastermind.hol.widgets;

namespace Assets.scripts.mastermind.hol.nav
{
	public class BackButtonNavSignal : Signal<BackButtonNav>
	{
		public BackButtonNavSignal()
		{

		}
	}
}
