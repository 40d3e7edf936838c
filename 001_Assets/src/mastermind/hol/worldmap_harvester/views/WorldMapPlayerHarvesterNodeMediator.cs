/*
 * Turns taps on a harvester map node into signals and keeps the node's selected highlight in step
 * with the show-view signals. A tap on the player's own harvester claims its rewards when it is
 * complete and otherwise asks to load its view with the node's world location. A tap on a battle
 * list entry asks to load the PvP view. Listeners added in OnRegister are removed in OnRemove, so
 * a node stops reacting to taps and signals once it is unregistered.
 */
using mastermind.gamedata.models.harvester;

using strange.extensions.mediation.impl;


namespace mastermind.hol.worldmap_harvester.views
{
	public class WorldMapPlayerHarvesterNodeMediator : Mediator
	{
		[Inject]
		public WorldMapPlayerHarvesterNodeView View { get; set; }

		[Inject]
		public ClaimHarvesterRewardsSignal ClaimHarvesterRewardsSignal { get; set; }

		[Inject]
		public WorldMapLoadPlayerHarvesterViewSignal WorldMapLoadPlayerHarvesterViewSignal { get; set; }

		[Inject]
		public WorldMapShowPlayerHarvesterViewSignal WorldMapShowPlayerHarvesterViewSignal { get; set; }

		[Inject]
		public WorldMapLoadPvpHarvesterViewSignal WorldMapLoadPvpHarvesterViewSignal { get; set; }

		[Inject]
		public WorldMapShowPvpHarvesterViewSignal WorldMapShowPvpHarvesterViewSignal { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();
			EventDelegate.Add(View.Button.onClick, OnHarvesterTap);
			WorldMapShowPlayerHarvesterViewSignal.AddListener(OnWorldMapShowPlayerHarvesterView);
			WorldMapShowPvpHarvesterViewSignal.AddListener(OnWorldMapShowPvpHarvesterView);
		}

		public override void OnRemove()
		{
			EventDelegate.Remove(View.Button.onClick, OnHarvesterTap);
			WorldMapShowPlayerHarvesterViewSignal.RemoveListener(OnWorldMapShowPlayerHarvesterView);
			WorldMapShowPvpHarvesterViewSignal.RemoveListener(OnWorldMapShowPvpHarvesterView);
			base.OnRemove();
		}

		private void OnHarvesterTap()
		{
			if (View.PlayerHarvester != null)
			{
				// A completed harvester is claimed straight from the map instead of opening its
				// view.
				if (View.PlayerHarvester.State == HarvesterState.Complete)
				{
					ClaimHarvesterRewardsSignal.Dispatch(View.PlayerHarvester);
				}
				else
				{
					WorldMapLoadPlayerHarvesterViewSignal.Dispatch(View.PlayerHarvester, View.WorldLocation);
				}
			}

			// This is checked separately from the block above, so it dispatches only when the node
			// holds a battle list entry.
			if (View.PlayerHarvesterBattleListItem != null)
			{
				WorldMapLoadPvpHarvesterViewSignal.Dispatch(View.PlayerHarvesterBattleListItem, View.WorldLocation);
			}
		}

		private void OnWorldMapShowPlayerHarvesterView(PlayerHarvester playerHarvester)
		{
			// Every registered node hears this signal. Only a node whose own harvester has a
			// matching UniqueId becomes selected, and all the others are cleared.
			View.Selected = View.PlayerHarvester != null && playerHarvester.UniqueId == View.PlayerHarvester.UniqueId ;
		}

		private void OnWorldMapShowPvpHarvesterView(PlayerHarvesterBattleListItem playerHarvesterBattleListItem)
		{
			// The same matching rule applies to PvP entries, compared by the battle list item's
			// UniqueId.
			View.Selected = View.PlayerHarvesterBattleListItem != null && playerHarvesterBattleListItem.UniqueId == View.PlayerHarvesterBattleListItem.UniqueId;
		}

	}
}
