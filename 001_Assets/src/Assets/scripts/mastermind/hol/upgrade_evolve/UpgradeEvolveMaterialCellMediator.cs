/*
 * Opens the "how to get" popup for the item shown in one material cell. The click handler is added
 * in OnRegister and removed with the same delegate in OnRemove, so a recycled cell never holds a
 * stale listener.
 */
using strange.extensions.mediation.impl;
using Assets.scripts.mastermind.hol.popups.howtoget;
using mastermind.hol.gamedata.models.common;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.settings.model;
using mastermind.core.util;

namespace Assets.scripts.mastermind.hol.upgrade_evolve
{
	class UpgradeEvolveMaterialCellMediator : Mediator
	{
		// injections

		[Inject]
		public UpgradeEvolveMaterialCellView View { get; set; }

		[Inject]
		public IPopupManager PopupManager { get; set; }

		// overrides

		public override void OnRegister()
		{
			base.OnRegister();

			EventDelegate.Add(View.HowToGetBtn.onClick, OnHowToGetClick);
		}

		public override void OnRemove()
		{
			base.OnRemove();

			EventDelegate.Remove(View.HowToGetBtn.onClick, OnHowToGetClick);
		}

		// callbacks

		void OnHowToGetClick()
		{
			HowToGetView popup = PopupManager.LoadPopup<HowToGetView>(Popups.HowToGet);
			// View.Item is set by PopulateMaterial, so the button only gives useful data after the
			// cell has been populated.
			popup.Populate(View.Item.DisplayName, View.Item.HowToGet);
		}
	}
}
