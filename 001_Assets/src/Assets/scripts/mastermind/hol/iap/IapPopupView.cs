/*
 * Unity/NGUI view for the IAP store popup. PopulateStore rebuilds one cell per IAP inside
 * ScrollContent and orders them by DisplayOrder. PositionItems stacks the cells vertically by
 * height and scrolls to DeepLinkItem when one is set. The cells' widths follow ScrollViewParent
 * while the view is enabled.
 */
using System;
using UnityEngine;
using System.Collections;
using mastermind.hol.gamedata.models.iap;
using System.Collections.Generic;
using Assets.scripts.mastermind.hol.iap.prefabs;
using Assets.scripts.mastermind.hol.util;
using Assets.scripts.mastermind.UI;

namespace Assets.scripts.mastermind.hol.iap
{
	public class IapPopupView : PopupView
	{
		[SerializeField]
		public UIWidget ScrollViewParent;

		[SerializeField]
		public UIScrollView ScrollView;

		[SerializeField]
		public Transform ScrollContent;

		[SerializeField]
		public GameObject IapCellPrefab;

		[SerializeField]
		public UILabel DisabledLabel;

		public List<IapCellView> CellViews { get; set; }

		/// <summary>
		/// When set, every PositionItems call scrolls back to this item. ScrollTo sets it.
		/// </summary>
		public IStaticIap DeepLinkItem;

		public void PopulateDisabledInfo()
		{
			DisabledLabel.gameObject.SetActive(true);
		}

		public void PopulateStore(IEnumerable<IStaticIap> items, bool forceAllIapActive)
		{
			DisabledLabel.gameObject.SetActive(false);

			// CellViews is replaced rather than cleared, so earlier lists held elsewhere keep
			// their old cells.
			CellViews = new List<IapCellView>();

			// This loop ends because NGUITools.Destroy detaches the child at once, even though
			// Unity's own destroy is deferred.
			while (ScrollContent.transform.childCount > 0)
			{
				NGUITools.Destroy(ScrollContent.transform.GetChild(0).gameObject);
			}
			
			foreach (IStaticIap staticIap in items)
			{
				GameObject iapCellObject = NGUITools.AddChild(ScrollContent.gameObject, IapCellPrefab);
				IapCellView iapCellView = iapCellObject.GetComponent<IapCellView>();
				iapCellView.Populate(staticIap, forceAllIapActive);
				CellViews.Add(iapCellView);
			}

			// Only the list order changes, not the sibling order. PositionItems places the cells
			// by this list.
			CellViews.Sort((x, y) => x.StaticIap.DisplayOrder.CompareTo(y.StaticIap.DisplayOrder));
			
			PositionItems();
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			// Subscribing in OnEnable and unsubscribing in OnDisable keeps exactly one handler
			// attached while the view is active.
			ScrollViewParent.onChange += PositionWidths;
		}

		protected override void OnDisable()
		{
			ScrollViewParent.onChange -= PositionWidths;
			base.OnDisable();
		}

		//Position all the views
		public void PositionItems()
		{
			// Cells stack downward from y=0. For example, heights of 120 and 100 place the first
			// three cells at 0, -120 and -220.
			int y = 0;

			foreach (IapCellView iapCellView in CellViews)
			{
				iapCellView.gameObject.SetYPos(y);
				y -= iapCellView.GetComponent<UIWidget>().height;
			}

			ScrollView.ResetPosition();

			if (DeepLinkItem != null)
			{
				ScrollTo(DeepLinkItem);
			}
		}

		/// <summary>
		/// Sets every child of ScrollContent to the parent widget's current width, whether or not
		/// it is listed in CellViews.
		/// </summary>
		void PositionWidths()
		{
			//Resize all widgets to the new width to fit the parent widget
			foreach (Transform iapCellViewTransform in ScrollContent)
			{
				iapCellViewTransform.GetComponent<UIWidget>().width = ScrollViewParent.width;
			}
		}

		/// <summary>
		/// Scrolls by the summed heights of the cells listed before iap. For example, after cells
		/// of 120 and 100 the third cell gives a distance of 220. If iap is not found, distance
		/// stays 0.
		/// </summary>
		public void ScrollTo(IStaticIap iap)
		{
			DeepLinkItem = iap;

			float distance = 0;
			float currentHeight = 0;
			if (CellViews != null && CellViews.Count > 0)
			{
				foreach (IapCellView iapCellView in CellViews)
				{
					if (iapCellView.StaticIap == iap)
					{
						// highlight the buy button
						iapCellView.BuyItemButton.state = UIButtonColor.State.Hover;
						distance = currentHeight;
						break;
					}

					currentHeight += iapCellView.GetComponent<UIWidget>().height;
				}
				// The move is relative, so it relies on the ResetPosition done in PositionItems to
				// start from the top.
				ScrollView.MoveRelative(new Vector3(0, distance, 0));
			}
		}
	}
}
