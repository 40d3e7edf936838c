/*
 * Connects the personal boss node container view to the shared boss node container logic. When the
 * base class reports a loaded popup, it signals that boss details are hidden and hides the
 * personal boss details overlay.
 */
using Assets.scripts.mastermind.hol.worldmap_raidboss;
using Assets.scripts.mastermind.hol.worldmap_raidboss.common;
using Assets.scripts.mastermind.hol.worldmap_raidboss.views;
using UnityEngine;
using Assets.scripts.mastermind.hol.worldmap_personalboss.models;
using Assets.scripts.mastermind.hol.common.view;
using mastermind.hol.main;

namespace Assets.scripts.mastermind.hol.worldmap_personalboss.views
{
	class WorldmapPersonalbossNodeContainerMediator : WorldmapBossNodeContainerMediatorBase
	{
		[Inject] public WorldmapPersonalbossNodeContainerView View { get; set; }

		override protected GameObject ViewGameObject { get { return View.gameObject; } }

		protected override void OnPopupLoaded(GameObject popup)
		{
			WorldmapOnBossDetailsHiddenSignal.Dispatch();
			WorldPopupManager.HideOverlay<WorldmapPersonalbossDetailsView>();
		}

	}
}
