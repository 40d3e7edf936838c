/*
 * Holds the top bar's inspector-assigned widgets and moves them on request. NavTopBarMediator
 * decides which widgets appear and where, and this view only applies the positions it is given.
 */
using System.Collections.Generic;
using UnityEngine;
using mastermind.core.util;
using strange.extensions.mediation.impl;
using Assets.scripts.mastermind.hol.util;

namespace Assets.scripts.mastermind.hol.nav.topbar
{
	public class NavTopBarView : View
	{
		[SerializeField] public UIWidget Energy;
		[SerializeField] public UIWidget Experience;
		[SerializeField] public UIWidget HardCurrency;
		[SerializeField] public UIWidget HarvesterAttempts;
		[SerializeField] public UIWidget GuildRestockCurrency;
		[SerializeField] public UIWidget PersonalGuildCurrency;
		[SerializeField] public UIWidget SoftCurrency;
		[SerializeField] public UIWidget Spirit;
		[SerializeField] public UIWidget Stamina;
		[SerializeField] public UIWidget Trophies;
		[SerializeField] public UIWidget PlayerPower;
		[SerializeField] public UIWidget RaidbossEnergy;
		[SerializeField] public UIWidget Settings;
		[SerializeField] public UIWidget BackButton;
		[SerializeField] public UIWidget KohEnergy;		
        [SerializeField] public UIWidget PersonalBossAttempts;

		/// <summary>
		/// Positions are in the same centered coordinates the mediator computed. Widgets absent
		/// from the map stay where they are.
		/// </summary>
		public void MoveWidgets(Dictionary<UIWidget, Vector2> positions)
		{
			foreach(UIWidget key in positions.Keys)
			{
				// Each widget is placed through SetXY at the x and y stored for it in the map.
				key.SetXY(positions[key].x, positions[key].y);
			}
		}
	}
}
