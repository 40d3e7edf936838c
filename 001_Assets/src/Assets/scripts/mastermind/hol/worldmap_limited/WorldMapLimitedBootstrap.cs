/*
 * Unity component that, on Awake, creates a WorldMapLimitedContext built around itself.
 */
using UnityEngine;
using strange.extensions.context.impl;
using System.Runtime.Serialization.Formatters.Binary;

namespace Assets.scripts.mastermind.hol.worldmap_limited
{
	class WorldMapLimitedBootstrap:ContextView
	{

		public WorldMapLimitedBootstrap ()
		{
		}

		protected void Awake()
		{
			// Stored in the inherited context field, with this view passed in.
			context = new WorldMapLimitedContext(this);
		}
	}
}
