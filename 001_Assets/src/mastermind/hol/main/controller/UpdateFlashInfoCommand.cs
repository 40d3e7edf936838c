/*
 * Turns a server FlashInfo payload into player-facing feedback: a league promotion popup, level-up
 * and VIP popups, floaty texts, a suggestion to equip new loot, and a reward popup. Execute first
 * replaces the four earned lists with copies that drop auto-claimed entries. It then handles each
 * kind of change in a fixed order. Level-up resources are removed from ResourcesEarned before
 * rewards are shown. SourceFromRewards collects and orders the sources of what remains, and
 * ShowRewards uses them to open a reward popup, fire a signal for another screen, or show currency
 * floaty text. All of these steps share the payload through _flashInfo and change it in place.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.popups;
using Assets.scripts.mastermind.hol.tutorial;
using Assets.scripts.mastermind.hol.util;
using mastermind.core.util;
using mastermind.gamedata.models;
using mastermind.gamedata.models.common;
using mastermind.hol.battle.model;
using mastermind.hol.battlesim;
using mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.gamedata.models.iap;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.gamedata.models.player;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.gamedata.models.pvp;
using mastermind.hol.popups;
using mastermind.hol.worldmap_harvester;
using strange.extensions.command.impl;
using Assets.scripts.mastermind.hol.popups.reward;
using mastermind.hol.gamedata.models.leaderboard;
using mastermind.hol.gamedata.models.goal;

namespace mastermind.hol.main.controller
{
	/// <summary>
	/// A strange command. Everything it needs is injected as properties, and all of its work runs
	/// synchronously inside Execute.
	/// </summary>
	public class UpdateFlashInfoCommand : Command
	{
		[Inject]
		public IRemoteDataModel RemoteDataModel { get; set; }

		[Inject]
		public IPopupManager PopupManager { get; set; }

		[Inject]
		public ITutorialController TutorialController { get; set; }

		[Inject]
		public IDungeonModel DungeonModel { get; set; }

		[Inject]
		public BattleRunner BattleRunner { get; set; }

		[Inject]
		public IStaticDataModel StaticDataModel { get; set; }

		[Inject]
		public UpgradeEvolveEquipmentCompleteSignal UpgradeEvolveEquipmentCompleteSignal { get; set; }

		[Inject]
		public ClaimHarvesterRewardsSuccess ClaimHarvesterRewardsSuccess { get; set; }

		[Inject]
		public PlayerLevelUpSignal PlayerLevelUpSignal { get; set; }

		/// <summary>
		/// The payload being processed. Execute copies this reference into _flashInfo, so
		/// ShowRewards, which uses both names, reads and writes the same object.
		/// </summary>
		[Inject]
		public FlashInfo FlashInfo { get; set; }

		public override void Execute()
		{
			// Retain keeps the command alive until the Release at the end of Execute. An early
			// return inside ShowRewards only leaves that method, so Release is still reached.
			Retain();

			_flashInfo = FlashInfo;

			// Each list is replaced with a new list that keeps only entries whose Source is not
			// AutoClaimed, and a null list becomes an empty one. After these four lines none of
			// them is null, though any may be empty.
			_flashInfo.CurrencyEarned = FilterOutAutoClaimed(_flashInfo.CurrencyEarned);
			_flashInfo.EquipmentEarned = FilterOutAutoClaimed(_flashInfo.EquipmentEarned);
			_flashInfo.ItemsEarned = FilterOutAutoClaimed(_flashInfo.ItemsEarned);
			_flashInfo.ResourcesEarned = FilterOutAutoClaimed(_flashInfo.ResourcesEarned);


			// The old and new values are static league ids. The second argument is true when the
			// new league's Rank number is smaller, e.g. old Rank 3 and new Rank 2 gives true.
			if (_flashInfo.ChangedLeague != null && _flashInfo.ChangedLeague.HasValues())
			{
				var oldLeague = StaticDataModel.Get<IStaticPvpLeague>((int)_flashInfo.ChangedLeague.GetOldValueAsLong());
				var newLeague = StaticDataModel.Get<IStaticPvpLeague>((int)_flashInfo.ChangedLeague.GetNewValueAsLong());
				PopupManager.LoadPopup<PvpLeaguePromotionView>(Popups.PvpLeaguePromotionView).ShowLeaguePromotion(newLeague, newLeague.Rank < oldLeague.Rank);
			}

			if (_flashInfo.LeveledUp != null && _flashInfo.LeveledUp.HasValues())
			{
				// Tracks the player's current level, which is already the new level, while
				// oldLevel is read from the change record.
				Tracking.TrackLevel(RemoteDataModel.Player.Level);
				int oldLevel = (int)_flashInfo.LeveledUp.GetOldValueAsLong();

				// Gold, pvp and pve paid out for the level-up are shown in the level-up popup
				// instead. Only the first LeveledUp entry of each type is taken. It is removed
				// from ResourcesEarned so it no longer adds a LeveledUp source to the list built
				// later.
				int gold = 0;
				int pvp = 0;
				int pve = 0;

				if (_flashInfo.ResourcesEarned != null)
				{
					var goldEarned = _flashInfo.ResourcesEarned.FirstOrDefault(x => x.ResourceType == ResourceType.Gold && x.Source.SourceType == SourceType.LeveledUp);
					if (goldEarned != null)
					{
						gold = goldEarned.Amount;
						_flashInfo.ResourcesEarned.Remove(goldEarned);
					}

					var pvpEarned = _flashInfo.ResourcesEarned.FirstOrDefault(x => x.ResourceType == ResourceType.Pvp && x.Source.SourceType == SourceType.LeveledUp);
					if (pvpEarned != null)
					{
						pvp = pvpEarned.Amount;
						_flashInfo.ResourcesEarned.Remove(pvpEarned);
					}

					var pveEarned = _flashInfo.ResourcesEarned.FirstOrDefault(x => x.ResourceType == ResourceType.Pve && x.Source.SourceType == SourceType.LeveledUp);
					if (pveEarned != null)
					{
						pve = pveEarned.Amount;
						_flashInfo.ResourcesEarned.Remove(pveEarned);
					}
				}	
				
				// Static data for the level being left. Its max energy, stamina and spirit are
				// subtracted from the player's current totals to get the gains shown, e.g.
				// TotalEnergy 60 minus an old MaxEnergy of 50 shows 10.
				IStaticPlayerLevel staticPlayerLevel = StaticDataModel.GetWhere<IStaticPlayerLevel>(x => x.Level == oldLevel).FirstOrDefault();
				if (staticPlayerLevel == null)
				{
					staticPlayerLevel = new StaticPlayerLevel();
				}

				PopupManager.LoadPopup<LevelUpView>(Popups.LevelUpView).Populate(RemoteDataModel.Player.Level,
					RemoteDataModel.Player.TotalEnergy - staticPlayerLevel.MaxEnergy,
					RemoteDataModel.Player.TotalStamina - staticPlayerLevel.MaxStamina,
					RemoteDataModel.Player.TotalSpirit - staticPlayerLevel.MaxSpirit,
					gold, pvp, pve);


				// Dispatched only after the level-up popup has been loaded and populated.
				PlayerLevelUpSignal.Dispatch();
			}

			if (_flashInfo.VipLeveledUp != null && _flashInfo.VipLeveledUp.HasValues())
			{
				PopupManager.LoadPopup<LevelUpView>(Popups.VipLevelUpView).Populate(RemoteDataModel.Player);
			}

			if (_flashInfo.ChangedVipModeEndTime != null && _flashInfo.ChangedVipModeEndTime.HasValues())
			{
				// If the old end time is still in the future, VIP was already running and has been
				// extended. Otherwise it has just been activated.
				if (MmDateTime.Now.UnixTime < _flashInfo.ChangedVipModeEndTime.GetOldValueAsLong())
				{
					FloatyTextManager.CreateFloatyText(FloatyTextType.UI_VipActivated, LocalizationModel.Instance.Get("VIP_EXTENDED"), string.Empty, string.Empty);
				}
				else
				{
					FloatyTextManager.CreateFloatyText(FloatyTextType.UI_VipActivated, LocalizationModel.Instance.Get("VIP_ACTIVATED"), string.Empty, string.Empty);
				}
			}

			// Picks at most one newly earned item to suggest equipping. A candidate must beat the
			// best so far on PowerScore, must not be flagged DontShowEquipNewUi, and must beat the
			// hero's current item in the same slot or fill an empty slot. Example: new items
			// scoring 120 and 90 against a current 100 in that slot pick the 120.
			if (_flashInfo.EquipmentEarned != null)
			{
				PlayerEquipment bestNewPlayerEquipment = null;
				foreach (EquipmentEarned equipmentEarned in _flashInfo.EquipmentEarned)
				{
					// Each earned item must exist in the player's equipment list, and its hero
					// class must belong to an owned hero, because First throws when nothing
					// matches.
					PlayerEquipment newPlayerEquipment = RemoteDataModel.PlayerEquipmentList.GetEquipments().First(x => x.UniqueId == equipmentEarned.EquipmentUniqueId);
                    PlayerHero playerHero = RemoteDataModel.PlayerHeroList.Heroes.First(hero => hero.StaticHero.Id == newPlayerEquipment.StaticEquipment.HeroClass.Id);
					List<PlayerEquipment> equipments = RemoteDataModel.PlayerEquipmentForHero(playerHero.StaticId);
					// SingleOrDefault throws if the hero holds more than one item in this slot.
					PlayerEquipment currentEquipmentMatchingSlot = equipments.SingleOrDefault(x => x.StaticEquipment.Slot == newPlayerEquipment.StaticEquipment.Slot);

					if (bestNewPlayerEquipment == null || bestNewPlayerEquipment.PowerScore < newPlayerEquipment.PowerScore)
					{
						if (!newPlayerEquipment.StaticEquipment.DontShowEquipNewUi)
						{
							if (currentEquipmentMatchingSlot == null ||
							    currentEquipmentMatchingSlot.PowerScore < newPlayerEquipment.PowerScore)
							{
								bestNewPlayerEquipment = newPlayerEquipment;
							}
						}
					}
				}	
				
				if (bestNewPlayerEquipment != null)
				{
					PopupManager.LoadPopup<EquipNewLootPopupView>(Popups.EquipNewLoot).PopulateEquipment(bestNewPlayerEquipment);
				}
			}

            if (_flashInfo.EarnedEnhanceRandomXp > 0)
            {
                FloatyTextManager.CreateFloatyText(FloatyTextType.UI_EnhanceEquipment, string.Format("+{0}", _flashInfo.EarnedEnhanceRandomXp), string.Empty, string.Empty);
            }

			// Sources are gathered after the auto-claimed and level-up entries have been removed.
			// If any of them is Gacha, reward display is skipped entirely.
			List<Source> sources = SourceFromRewards();
            if (sources.FirstOrDefault(x => x.SourceType == SourceType.Gacha) == null)
            {
			    ShowRewards(sources);
            }

			Release();
		}

		/// <summary>
		/// Always returns a new list, and returns an empty list when the input is null. T must
		/// expose a Source so its AutoClaimed flag can be read.
		/// </summary>
		private List<T> FilterOutAutoClaimed<T>(IEnumerable<T> list) where T : IFlashInfoEarnedItem
		{
			if (list != null)
			{
				return list.Where(x => !x.Source.AutoClaimed).ToList();
			}

			return new List<T>();
		}

		/// <summary>
		/// Decides whether a reward popup is warranted. It is when the payload has non-key items or
		/// any equipment, or a battle, goal or event source. An equipment-experience or harvester
		/// source overrides that decision. When no popup is shown, energy and stamina gains appear
		/// as floaty text unless harvester rewards were handled.
		/// </summary>
		private void ShowRewards(List<Source> sources)
		{
			bool found = false;

			if (_flashInfo.ItemsEarned != null)
			{
				found = _flashInfo.ItemsEarned.Any(x => x.StaticItem.Type != ItemType.Keys);
				// All key items are merged into one floaty text, using the summed quantity with
				// the first key item's icon and name. For example, quantities 2 and 3 show as 5. A
				// non-negative total is green and a negative one is red.
				var keyItemEarneds = _flashInfo.ItemsEarned.FindAll(x => x.StaticItem.Type == ItemType.Keys);
				if (keyItemEarneds.Any())
				{
					int quantity = keyItemEarneds.Sum(item => item.Quantity);

					string icon = keyItemEarneds.First().StaticItem.DisplayIcon;
					string style = quantity >= 0 ? Colors.LABEL_GREEN : Colors.LABEL_RED;
					FloatyTextManager.CreateFloatyText(FloatyTextType.UI_ItemRewards, string.Format("{0} {1}", NumberFormatter.Format(quantity), LocalizationModel.Instance.Get(keyItemEarneds.First().StaticItem.DisplayName)), style, icon);
				}
			}
			if (!found && _flashInfo.EquipmentEarned != null)
			{
				found = _flashInfo.EquipmentEarned.Count > 0;
			}

			if (!found)
			{
				var battleTypes = new HashSet<SourceType> { SourceType.Battle, SourceType.Dungeon, SourceType.Koh, SourceType.Raid, SourceType.RaidPersonal, SourceType.Glb, SourceType.GlbLeader, SourceType.Cwar, SourceType.CwarLeader };
				found = sources.FirstOrDefault(x => battleTypes.Contains(x.SourceType)) != null;
			}

			if (!found)
			{
				var claimTypes = new HashSet<SourceType> { SourceType.Goal, SourceType.Event };
				found = sources.FirstOrDefault(x => claimTypes.Contains(x.SourceType)) != null;
			}

			if (sources.FirstOrDefault(x => x.SourceType == SourceType.EquipmentExperience) != null)
			{
				// Forces any following popups to be come after upgrade
				found = false;

				if (_flashInfo.EquipmentEarned != null)
				{
					// Only the first equipment entry from an experience source is used. If its
					// unique id is not in the player's list, the signal receives a null equipment.
					var ee = _flashInfo.EquipmentEarned.FirstOrDefault(x => x.Source.SourceType == SourceType.EquipmentExperience);
					if (ee != null)
					{
						var equipment = RemoteDataModel.PlayerEquipmentList.GetEquipments().FirstOrDefault(x => x.UniqueId == ee.EquipmentUniqueId);
						UpgradeEvolveEquipmentCompleteSignal.Dispatch(true, equipment);
					}
				}
			}

			bool showRewarded = false;

			// Harvester rewards go to ClaimHarvesterRewardsSuccess with the currency and item
			// lists. showRewarded also suppresses the energy and stamina floaty text in the else
			// branch.
			if (sources.FirstOrDefault(x => x.SourceType == SourceType.RewardHarvester) != null)
			{
				showRewarded = true;
				found = false;

				ClaimHarvesterRewardsSuccess.Dispatch(FlashInfo.CurrencyEarned, FlashInfo.ItemsEarned);
			}

			if (found)
			{
				// Recorded on the shared payload, so code holding the same FlashInfo can tell a
				// reward popup was opened.
				FlashInfo.RewardPopupWasShownHack = true;

				RewardPopupView rewardPopupView = PopupManager.LoadPopup<RewardPopupView>(Popups.Reward);

				string title = string.Empty;
				string description = string.Empty;
				int sfx = 0;

				// Sources are tried in the order SourceFromRewards gave them. The loop stops at
				// the first one that sets a non-empty title, so that source names the popup.
				foreach (Source source in sources)
				{
					switch (source.SourceType)
					{
						case SourceType.Goal:
							title = source.AutoClaimed ? "REWARD_EVENT_TITLE" : "REWARD_GOAL_TITLE";
							description = StaticDataModel.Get<IStaticGoal>(source.GoalId).Title;	
							
							// The gold sound is meant for goal rewards without items or equipment,
							// and the chest sound otherwise.
							if (sfx == 0 && _flashInfo.ItemsEarned == null && _flashInfo.EquipmentEarned == null)
							{
								sfx = StaticGameProp.ClaimQuestGoldSfx;
							}
							else
							{
								sfx = StaticGameProp.ClaimQuestChestSfx;
							}

							break;

						case SourceType.Crate:
						case SourceType.Gacha:
							title = "REWARD_REWARDS_TITLE";
							description = StaticDataModel.Get<IStaticItem>(source.CrateId).DisplayName;
							break;

						case SourceType.IapPurchase:
							title = "REWARD_PURCHASE_TITLE";
							// If no static IAP matches the product id, the description stays
							// empty.
							IStaticIap iap = StaticDataModel.GetWhere<IStaticIap>(x => x.ProductId == source.IapProductId).FirstOrDefault();
							if (iap != null)
							{
								description = iap.DisplayName;
							}
							break;

						case SourceType.Event:
							title = source.AutoClaimed ? "REWARD_EVENT_TITLE" : "REWARD_REWARDS_TITLE";
							description = StaticDataModel.Get<IStaticLeaderboard>(source.LeaderboardId).DisplayName;
							break;

						case SourceType.Dungeon:
							title = "REWARD_DUNGEON_TITLE";
							IStaticDungeon staticDungeon = StaticDataModel.Get<IStaticDungeon>(source.DungeonId);
							// The localized dungeon name is used as a format string, with the map
							// display name filling its placeholder.
							description = string.Format(LocalizationModel.Instance.Get(staticDungeon.DisplayName), staticDungeon.MapDisplayName);
							break;

						case SourceType.Raid:
                        case SourceType.RaidPersonal:
                            title = source.SourceType == SourceType.Raid ? "REWARD_RAIDBOSS_TITLE" : "REWARD_PERSONAL_RAIDBOSS_TITLE";

							// Only one reason is shown, checked in this order: defeat, then damage
							// cap reached (only when a cap above zero is set), then elapsed time
							// over a positive time limit. Example: damage 500 against a cap of 500
							// shows the cap message.
							if (BattleRunner.BattleModel != null)
							{
								if (BattleRunner.BattleModel.IsDefeat)
								{
									description = "RAIDBOSS_HEROES_DEFEATED";
								}
								else if (BattleRunner.BattleModel.MonsterDamage >= BattleRunner.BattleModel.DamageCap && BattleRunner.BattleModel.DamageCap > 0)
								{
									description = "RAIDBOSS_DAMAGE_CAP_REACHED";
								}
								else if (BattleRunner.BattleTimer != null && BattleRunner.BattleModel.TimeLimit > 0.0f)
								{
									if (BattleRunner.BattleTimer.Now.Elapsed > BattleRunner.BattleModel.TimeLimit)
									{
										description = "RAIDBOSS_OUT_OF_TIME";
									}
								}
							}

							break;

						case SourceType.Glb:
							title = "REWARD_UNION_RAIDBOSS_TITLE";
							break;

                        case SourceType.GlbPersonal:
                            title = "REWARD_PERSONAL_RAIDBOSS_TITLE";
							break;

						case SourceType.Koh:
							title = DungeonModel.WonLastMatch ? "REWARD_VICTORY_TITLE" : "REWARD_DEFEAT_TITLE";
							description = DungeonModel.GameMode.OpponentPlayerName;
							break;

						case SourceType.Pvp:
							// diff is the trophy change, or zero when no change was recorded. A
							// positive diff takes the victory path.
							long diff = 0;
						
							if (_flashInfo.ChangedTrophies != null)
							{
								diff = _flashInfo.ChangedTrophies.GetDiffAsLong();
							}

							if (diff > 0)
							{
								title = "REWARD_VICTORY_TITLE";
								description = DungeonModel.GameMode.OpponentPlayerName;
							}
							else
							{
								if (diff == 0 && DungeonModel.GameMode.OpponentPlayerName == null)
								{
									// you can get 0 trophy gain if you surrender, in that case, there won't be an opponent so we have to close the popup
									PopupManager.DismissPopup<RewardPopupView>();
									return;
								}

								// The defeat view is shown directly and the method returns. The
								// remaining sources, the sound and ShowReward are all skipped.
								rewardPopupView.ShowDefeatPvp(DungeonModel.GameMode.OpponentPlayerName, diff, DungeonModel.GameMode);
								return;
							}
							break;

						case SourceType.Pvp_Harvester:
							if (DungeonModel.GameMode.OpponentPlayer != null)
							{
								title = DungeonModel.WonLastMatch ? "REWARD_VICTORY_TITLE" : "REWARD_DEFEAT_TITLE";
                                description = DungeonModel.GameMode.OpponentPlayer.DisplayName;
							}
							else
							{
								Logger.Error("PlayerHarvesterPvpMatch not found");
							}
							break;

                        case SourceType.Cwar:
                        case SourceType.CwarLeader:
                            if (DungeonModel.GameMode.OpponentPlayerName != null)
                            {
                                title = DungeonModel.WonLastMatch ? "REWARD_VICTORY_TITLE" : "REWARD_DEFEAT_TITLE";
                                description = DungeonModel.GameMode.OpponentPlayerName;
                            }
                            else
                            {
                                Logger.Error("Koh opponent not found");
                            }
                            break;

						// These source types set no title, so the loop moves on to the next
						// source.
						case SourceType.Harvester:
							break;

						case SourceType.HarvesterLeague:
							break;

						case SourceType.LeveledUp:
							break;

						case SourceType.PromoRedeem:
							break;
					}
								
					if (string.IsNullOrEmpty(title) == false)
					{
						break;
					}
				}

				// Used when no source in the list produced a title.
				if (string.IsNullOrEmpty(title))
				{
					title = "REWARD_REWARDS_TITLE";
				}

				if (sfx != 0)
				{
					SfxManager.Play(sfx);
				}

				// The popup receives the whole payload along with the current game mode and battle
				// model.
				rewardPopupView.ShowReward(title, description, _flashInfo, DungeonModel.GameMode, BattleRunner.BattleModel);
			}
			else
			{
                if (!showRewarded)
                {
    				// Only energy and stamina entries get floaty text here, and each amount is
    				// shown as a long.
    				if (_flashInfo.CurrencyEarned != null)
    				{
    					foreach (CurrencyEarned item in _flashInfo.CurrencyEarned)
    					{	
    						if (item.CurrencyType == CurrencyType.Energy)
    						{
    							FloatyTextManager.CreateFloatyText(CurrencyType.Energy, (long)item.Amount);
    						}		
    						
    						if (item.CurrencyType == CurrencyType.Stamina)
    						{
    							FloatyTextManager.CreateFloatyText(CurrencyType.Stamina, (long)item.Amount);
    						}	
    					}
    				}
                }
			}
		}

		/// <summary>
		/// Builds one Source per earned entry across all four lists, keeping duplicates. It adds an
		/// extra Pvp source when trophies changed. Sorting puts Event sources first, then Goal,
		/// then Dungeon. Goals from the same chain are ordered by descending ChainStep, and
		/// otherwise by descending ChainId. Example: steps 1 and 3 of one chain put step 3 first.
		/// </summary>
		private List<Source> SourceFromRewards()
		{
			List<Source> sourceTypes = new List<Source>();

			if (_flashInfo.ItemsEarned != null)
			{
				_flashInfo.ItemsEarned.ForEach(x => sourceTypes.Add(x.Source));
			}

			if (_flashInfo.EquipmentEarned != null)
			{
				_flashInfo.EquipmentEarned.ForEach(x => sourceTypes.Add(x.Source));
			}

			if (_flashInfo.CurrencyEarned != null)
			{
				_flashInfo.CurrencyEarned.ForEach(x => sourceTypes.Add(x.Source));
			}

			if (_flashInfo.ResourcesEarned != null)
			{
				_flashInfo.ResourcesEarned.ForEach(x => sourceTypes.Add(x.Source));
			}

			// This Pvp source exists only in this list, so the Pvp case in ShowRewards can act on
			// a trophy change.
			if (_flashInfo.ChangedTrophies != null && _flashInfo.ChangedTrophies.HasValues())
			{
				var source = new Source();
				source.SourceType = SourceType.Pvp;
				sourceTypes.Add(source);
			}

			sourceTypes.Sort((a, b) =>
			{
				if (a.SourceType != b.SourceType)
				{
					if (a.SourceType == SourceType.Event)
					{
						return -1;
					}

					if (b.SourceType == SourceType.Event)
					{
						return 1;
					}

					if (a.SourceType == SourceType.Goal)
					{
						return -1;
					}

					if (b.SourceType == SourceType.Goal)
					{
						return 1;
					}

					if (a.SourceType == SourceType.Dungeon)
					{
						return -1;
					}

					if (b.SourceType == SourceType.Dungeon)
					{
						return 1;
					}
				}

				// This is reached with a Goal on the left only when both sides are goals, because
				// mixed pairs involving a goal return earlier. Each goal id must resolve in static
				// data.
				if (a.SourceType == SourceType.Goal)
				{
					IStaticGoal goal = StaticDataModel.Get<IStaticGoal>(a.GoalId);
					IStaticGoal goalB = StaticDataModel.Get<IStaticGoal>(b.GoalId);
					if (goal.ChainId == goalB.ChainId)
						return goalB.ChainStep - goal.ChainStep;
					
					return goalB.ChainId - goal.ChainId;
				}
				
				return 1;
			});

			return sourceTypes;
		}

		/// <summary>
		/// Set at the start of Execute and read by every helper. It refers to the same object as
		/// FlashInfo.
		/// </summary>
		private FlashInfo _flashInfo;
	}
}
