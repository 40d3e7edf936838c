/*
 * Hero profile screen view holding the tab toggles, the inventory and the detail panels.
 * PopulateHeroProfile picks the new-equipment notification model for a hero id, registers it with
 * the notification badge, records the last-seen time and passes the model on to the details view.
 * ToggleProfileEquipment then keeps only the matching cells selected among the details view's item
 * cells.
 */
using UnityEngine;

using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using mastermind.gamedata.util;
using mastermind.core.util;

using Assets.scripts.mastermind.UI;
using Assets.scripts.mastermind.hol.profile.inventory;
using Assets.scripts.mastermind.hol.notifications;

using mastermind.hol.profile.inventory;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.gamedata.models.notifications;


namespace mastermind.hol.profile.heroprofile
{
	public class HeroProfileView : View
	{
		[SerializeField]
		public UIToggle                ProfileToggle           = null;
		[SerializeField]
		public UIButton                ProfileTab              = null;
		[SerializeField]
		public UIToggle                EquipmentToggle         = null;
		[SerializeField]
		public UIButton                EquipmentTab            = null;
		[SerializeField]
		public InAppNotificationView   NewEquipmentNotification  = null;
		[SerializeField]
		public UIToggle                MaterialsToggle         = null;
		[SerializeField]
		public UIButton                MaterialsTab            = null;
		[SerializeField]
		public InventoryView           Inventory               = null;
		[SerializeField]
		public GameObject              EquipmentViewContainer  = null;
		[SerializeField]
		public GameObject              MaterialViewContainer   = null;
		[SerializeField]
		public UIButton                SortButton              = null;
		[SerializeField]
		public UIButton                UpgradeButton           = null;
		[SerializeField]
		public UIButton                EquipButton             = null;
		[SerializeField]
		public UILabel                 UpgradeMaterialCount    = null;
		[SerializeField]
		public GameObject              ReadyForEvolveIcon      = null;
		[SerializeField]
		public HeroProfileDetailsView  HeroProfileDetailsView  = null;

		internal Signal                       GoToHeroListSignal         = new Signal();
		internal IInAppNotificationRemote     NewEquipmentNotificationModel;
		/// <summary>
		/// Time used to decide which equipment counts as new; set by PopulateHeroProfile.
		/// </summary>
		internal MmDateTime                   LastSeenTime;

		public void PopulateHeroProfile(int playerHeroStaticId)
		{
			// Only hero static ids 1 to 3 have a notification model; any other id logs an error
			// and continues with no model.
			switch(playerHeroStaticId)
			{
				case 1: NewEquipmentNotificationModel = InAppNotificationManager.Hero1NewItems; break;
				case 2: NewEquipmentNotificationModel = InAppNotificationManager.Hero2NewItems; break;
				case 3: NewEquipmentNotificationModel = InAppNotificationManager.Hero3NewItems; break;
				default: 
					Logger.Error("Notification for player hero with static id [{0}] not found", playerHeroStaticId);
					NewEquipmentNotificationModel = null;
					break;
			}
			NewEquipmentNotification.RegisterInAppNotification(NewEquipmentNotificationModel);
			// Without a model the current time is used, so equipment created before now is not
			// marked new.
			LastSeenTime = NewEquipmentNotificationModel != null ? NewEquipmentNotificationModel.LastSeenTime() : MmDateTime.Now;	
			
			HeroProfileDetailsView.PopulateHeroProfileDetails(playerHeroStaticId, NewEquipmentNotificationModel);
		}
		
		public void ToggleProfileEquipment(PlayerEquipment playerEquipment)
		{
			// Selects each cell whose equipment shares the unique id; passing null clears every
			// toggle, and empty cells are always cleared.
			foreach(InventoryCellView cellView in HeroProfileDetailsView.ItemCellViews)
			{
                cellView.SelectionToggle.value =
                    cellView.PlayerEquipment != null
                    && playerEquipment != null
                    && cellView.PlayerEquipment.UniqueId == playerEquipment.UniqueId;	
			}
		}
	}
}
