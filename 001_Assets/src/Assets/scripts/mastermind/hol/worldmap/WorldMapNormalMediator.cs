/*
 * Mediator for the normal world map view. It gives the shared WorldMapMediator base the view's
 * game object and exposes the view's vignette texture object to subclasses through a protected
 * property.
 */
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.goal;
using Assets.scripts.mastermind.hol.nav.topbar;
using Assets.scripts.mastermind.hol.worldmap.commands;
using Assets.scripts.mastermind.hol.worldmap.common;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.worldmap
{
	public class WorldMapNormalMediator : WorldMapMediator {

		[Inject]
		public WorldMapNormalView View { get; set; }

		protected override GameObject ViewGameObject
		{
            get { return View.gameObject; }
		}

        protected GameObject ViewVignette
        {
            // Reads the inspector-assigned field on the view, so the value is whatever object was
            // set there.
            get { return View.VignetteTexture; }
        }
		
	}
}
