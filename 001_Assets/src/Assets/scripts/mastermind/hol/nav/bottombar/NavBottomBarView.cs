/*
 * Holds the bottom bar's inspector-assigned references: four navigation buttons, the chat preview
 * object, and three badge views that NavBottomBarMediator binds to in-app notification channels.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using Assets.scripts.mastermind.hol.notifications;

namespace Assets.scripts.mastermind.hol.nav.bottombar
{
	public class NavBottomBarView : View
	{
		[SerializeField] public UIButton QuestsButton;
		[SerializeField] public UIButton HomeButton;
		[SerializeField] public UIButton EventsButton;
		[SerializeField] public UIButton StoreButton;
		[SerializeField] public GameObject ChatPreview;
		[SerializeField] public InAppNotificationView QuestsNotificationView;
		[SerializeField] public InAppNotificationView StoreNotificationView;
		[SerializeField] public InAppNotificationView EventsNotificationView;
	}
}
