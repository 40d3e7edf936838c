/*
 * Unity component that builds a TownContext for itself when Awake runs.
 */
using UnityEngine;
using strange.extensions.context.impl;

namespace mastermind.hol.town
{
	public class TownBootstrap : ContextView
	{
		protected void Awake()
		{
			context = new TownContext(this);
		}
	}
}
