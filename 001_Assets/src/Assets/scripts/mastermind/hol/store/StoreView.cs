/*
 * Holds the store screen's widgets assigned in the Inspector (tab toggles with their notification
 * badges, the header, one scroll view per store section and the cell prefab for each) and raises a
 * signal when a tab becomes selected.
 */
using mastermind.hol.gamedata.models.item;
using strange.extensions.signal.impl;
using UnityEngine;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.notifications;
using Assets.scripts.mastermind.hol.store.prefabs;

using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.store {
	public class StoreView : View {
		[SerializeField] public UIGrid TabGrid;
		[SerializeField] public UIToggle GemsTab;
		[SerializeField] public InAppNotificationView GemsNotification;
		[SerializeField] public UIToggle PointsTab;
		[SerializeField] public InAppNotificationView PointsNotification;
		[SerializeField] public UIToggle PointsTabEnd;
		[SerializeField] public UIToggle RestockTab;
		[SerializeField] public InAppNotificationView RestockNotification;
		[SerializeField] public UILabel HeaderLabel;
		[SerializeField] public StoreScrollView GemStoreScrollView;
		[SerializeField] public StoreScrollView GuildStoreScrollView;
		[SerializeField] public StoreScrollView GuildRestockScrollView;
        [SerializeField] public GemsStoreCellView GemsCellPrefab;
		[SerializeField] public GuildStoreCellView GuildCellPrefab;
		[SerializeField] public GuildRestockStoreCellView GuildRestockCellPrefab;

		/// <summary>
		/// Dispatched with no arguments, so the signal itself does not say which tab was chosen.
		/// </summary>
		internal Signal TabSelectedSignal = new Signal();

	    /// <summary>
	    /// NGUI sets UIToggle.current to the toggle raising the change, and a tab switch changes
	    /// two toggles. Checking its value skips the one being switched off, so one tab switch
	    /// dispatches once rather than twice.
	    /// </summary>
	    public void OnTabSelected() {
			if (UIToggle.current != null && UIToggle.current.value)
            	TabSelectedSignal.Dispatch();
		}
	}
}
