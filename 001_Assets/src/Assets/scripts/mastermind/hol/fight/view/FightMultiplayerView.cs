/*
 * Fills the PvP match screen from the player's remote data and the player's static league: the two
 * player widgets, the match stamina cost, the win streak, the league icon and a list of rewards.
 * Populate reads the player and league, then calls LoadLeague, which rebuilds the rewards table:
 * one soft-currency entry, then one entry per loot item in the league's loot category group.
 * Tapping an item reward raises OnItemRewardTapped with that static item, and the find-match
 * handler raises FindMatchTapped for listeners.
 */
using System.Linq;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.common.view;
using Assets.scripts.mastermind.hol.util;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.loot;
using mastermind.hol.gamedata.models.pvp;
using mastermind.hol.pvp;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.fight.view
{
	public class FightMultiplayerView : View
	{
		[SerializeField] public UILabel LeagueLabel;
		[SerializeField] public UISprite LeagueIcon;
		[SerializeField] public UISprite ChestIcon;
		[SerializeField] public UIButton ChestButton;
		[SerializeField] public UILabel ChestRewards;
		[SerializeField] public PvpPlayerWidget PlayerWidget;
		[SerializeField] public PvpPlayerWidget OpponentWidget;
		[SerializeField] public UILabel MatchCost;
		[SerializeField] public UITable RewardsTable;
		
		[SerializeField] public UILabel StreakLabel;
		[SerializeField] public UILabel MultLabel;

		internal Signal FindMatchTapped = new Signal();
		internal Signal<IStaticItem> OnItemRewardTapped = new Signal<IStaticItem>();

		public void OnFindMatchTapped()
		{
			FindMatchTapped.Dispatch();
		}
		
		public void Populate()
		{
			var player = RemoteDataModel.Instance.Player;
			var currentLeague = StaticDataModel.Instance.Get<IStaticPvpLeague>(player.StaticLeagueId);
			// The stamina cost shown is that of the first static dungeon whose Type equals 2. If
			// there is none, the label shows "0".
			var minLevelDungeon = StaticDataModel.Instance.GetWhere<IStaticDungeon>(x => x.Type == 2).FirstOrDefault();
			
			PlayerWidget.PopulatePlayer(player);
			OpponentWidget.PopulatePlayer(null);

			MatchCost.text = minLevelDungeon != null ? NumberFormatter.Format(minLevelDungeon.StaminaCost.Value) : "0";
			StreakLabel.SetKey("PVP_WIN_STREAK", new[] { NumberFormatter.Format(player.PvpStreak) });
			LoadLeague(currentLeague);
		}
		
		private void LoadLeague(IStaticPvpLeague league)
		{
			// The atlas loads asynchronously, so the sprite changes only when the callback runs. A
			// league with a null Icon leaves the previous sprite in place.
			if (league.Icon != null)
			{
				AtlasLoader.Instance.LoadAtlasForSprite(league.Icon, atlas =>
				{
					LeagueIcon.atlas = atlas;
					LeagueIcon.spriteName = league.Icon;
				});
			}

			// Clearing first keeps repeated Populate calls from stacking duplicate reward entries.
			WidgetUtil.ClearChildren(RewardsTable.gameObject);

			var rewardPrefabView = Resources.Load<GameObject>("scenes/common/RewardIconLabelView");

			var softRewardInstance = NGUITools.AddChild(RewardsTable.gameObject, rewardPrefabView)
				.GetComponent<RewardIconLabelView>();
			softRewardInstance.Populate(CurrencyType.SoftCurrency,
				(int)league.SoftCurrencyReward.Value);

			var winLoot = StaticLootCategory.GetLootInCategory((int)league.LootCategoryGroupId.Value);

			foreach (var winLootItem in winLoot)
			{
				var lootRewardInstance = NGUITools.AddChild(RewardsTable.gameObject, rewardPrefabView)
					.GetComponent<RewardIconLabelView>();
				lootRewardInstance.Populate(winLootItem);
				// Only item loot gets a tap handler. Set replaces any earlier onClick handlers on
				// the button. The static item is looked up by RewardId at tap time.
				if (winLootItem.Type == LootType.Item)
				{
					EventDelegate.Set(lootRewardInstance.RewardButton.onClick, () => OnItemRewardTapped.Dispatch(StaticDataModel.Instance.Get<IStaticItem>(winLootItem.RewardId)));
				}
			}
			
			// The table has to be repositioned after its children are added, or the new entries
			// overlap.
			RewardsTable.Reposition();
			// A null DisplayMultiplier is shown as "1".
			MultLabel.SetKey("PVP_REWARD_MULTIPLIER", new[] { league.DisplayMultiplier ?? "1" });

		}
	}
}
