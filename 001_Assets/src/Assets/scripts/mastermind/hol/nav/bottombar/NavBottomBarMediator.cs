/*
 * Runs the bottom navigation bar. Each bar state maps to a set of element flags that says which
 * buttons are visible. Button taps are forwarded to load signals or to the daily-quests popup.
 * Notification badges are hooked to their in-app notification channels. OnRegister builds the
 * state table and attaches every handler, and OnRemove detaches the same handlers. Visibility
 * changes only when NavBottomBarStateSignal dispatches a state.
 */
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;
using mastermind.hol.main;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.notifications;
using mastermind.core.util;
using mastermind.hol.gamedata.models.notifications;
using mastermind.hol.gamedata.models.property;

namespace Assets.scripts.mastermind.hol.nav.bottombar
{
	public class NavBottomBarMediator : Mediator
	{
		/// <summary>
		/// Filled in OnRegister; each value ORs together the NavBottomBarElement flags shown in
		/// that state.
		/// </summary>
		private Dictionary<NavBottomBarState, NavBottomBarElement> _configs;

		[Inject] public NavBottomBarView View {get;set;}
		[Inject] public LoadStoreSignal LoadStoreSignal {get;set;}
		[Inject] public LoadEventsSignal LoadEventsSignal {get;set;}
		[Inject] public LoadHomeSignal LoadHomeSignal {get; set;}
		[Inject] public IPopupManager PopupManager {get;set;}
		[Inject] public NavBottomBarStateSignal NavBottomBarStateSignal {get;set;}

		public NavBottomBarMediator()
		{
		}

		public override void OnRegister()
		{
			base.OnRegister();
			_configs = new Dictionary<NavBottomBarState, NavBottomBarElement>
			{
				{ NavBottomBarState.None, NavBottomBarElement.None },
				{ NavBottomBarState.Home, NavBottomBarElement.QuestsButton | NavBottomBarElement.EventsButton | NavBottomBarElement.StoreButton | NavBottomBarElement.ChatButton},
				{ NavBottomBarState.WorldMap, NavBottomBarElement.QuestsButton | NavBottomBarElement.HomeButton | NavBottomBarElement.EventsButton | NavBottomBarElement.StoreButton | NavBottomBarElement.ChatButton}
			};
			// The same method groups are passed to EventDelegate.Remove in OnRemove, so each
			// handler added here is the one taken off there.
			EventDelegate.Add(View.QuestsButton.onClick, OnDailyQuestsTapped);
			EventDelegate.Add(View.EventsButton.onClick, OnEventsTapped);
			EventDelegate.Add(View.StoreButton.onClick, OnStoreTapped);
			EventDelegate.Add(View.HomeButton.onClick, OnHomeTapped);

			View.EventsNotificationView.RegisterInAppNotification(InAppNotificationManager.EventsNav);
			View.StoreNotificationView.RegisterInAppNotification(InAppNotificationManager.StoreNav);
			View.QuestsNotificationView.RegisterInAppNotification(InAppNotificationManager.DailyQuestsNav);

			// Listens last, after the table above exists, because OnNavBottomBarState reads
			// _configs.
			NavBottomBarStateSignal.AddListener(OnNavBottomBarState);
		}

		public override void OnRemove()
		{
			EventDelegate.Remove(View.QuestsButton.onClick, OnDailyQuestsTapped);
			EventDelegate.Remove(View.EventsButton.onClick, OnEventsTapped);
			EventDelegate.Remove(View.StoreButton.onClick, OnStoreTapped);
			EventDelegate.Remove(View.HomeButton.onClick, OnHomeTapped);

			View.EventsNotificationView.UnRegisterInAppNotification();
			View.StoreNotificationView.UnRegisterInAppNotification();
			View.QuestsNotificationView.UnRegisterInAppNotification();

			// Detaching comes before base.OnRemove, the reverse of OnRegister, where base runs
			// first.
			NavBottomBarStateSignal.RemoveListener(OnNavBottomBarState);
			base.OnRemove();
		}

		private void OnHomeTapped()
		{
			LoadHomeSignal.Dispatch();
		}

		private void OnStoreTapped()
		{
			LoadStoreSignal.Dispatch(new LoadStoreSignalParams());
		}

		private void OnEventsTapped()
		{
			LoadEventsSignal.Dispatch(new LoadEventsSignalParams());
		}

		private void OnDailyQuestsTapped()
		{
			// Daily quests open as a popup rather than through a load signal like the other
			// buttons.
			PopupManager.LoadPopup(Popups.DailyQuests, false);
		}

		private void OnNavBottomBarState(NavBottomBarState state)
		{
			// Only None, Home and WorldMap are keys, so any other state makes this indexer throw
			// KeyNotFoundException.
			NavBottomBarElement elems = _configs[state];
			// Each object is toggled from the state's flag set. For example, going from WorldMap
			// to Home hides HomeButton, since only WorldMap includes it.
			View.QuestsButton.gameObject.SetActive(elems.Has(NavBottomBarElement.QuestsButton));
			View.HomeButton.gameObject.SetActive(elems.Has(NavBottomBarElement.HomeButton));
			View.EventsButton.gameObject.SetActive(elems.Has(NavBottomBarElement.EventsButton));
			View.StoreButton.gameObject.SetActive(elems.Has(NavBottomBarElement.StoreButton));
			// Chat needs its flag and the global setting, so Home still hides the preview when
			// StaticGameProp.ChatEnabled is false.
			View.ChatPreview.gameObject.SetActive(elems.Has(NavBottomBarElement.ChatButton) && StaticGameProp.ChatEnabled);
		}
	}
}
