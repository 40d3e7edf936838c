/*
 * Unity component that creates an UpgradeContext tied to itself when the object wakes.
 */
using UnityEngine;
using strange.extensions.context.impl;
using strange.extensions.injector;
using strange.extensions.mediation.api;

namespace mastermind.hol.upgrade {
	public class UpgradeBootstrap : ContextView {

		public UpgradeBootstrap()
		{
		}

		/// <summary>
		/// Unity calls Awake before Start, so the context exists before any Start method runs.
		/// </summary>
		void Awake()
		{
			context = new UpgradeContext (this);
		}
	}
}
