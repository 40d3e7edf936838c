/*
 * Builds the list for the how-to-get popup. Populate shows the player's power and the item name,
 * loads the static how-to-get entries for the given ids, and for each entry calls the adder chosen
 * by its type through a table of delegates. It joins all their results and hands them to the base
 * scroll view. A counter passed by ref numbers every display model across all entries. The dungeon
 * and leaderboard adders sort their sources by activity and time, while the IAP and item adders
 * keep the configured order and skip inactive or non-store sources.
 */
namespace Assets.scripts.mastermind.hol.popups.howtoget
{
    using System;
    using System.Collections.Generic;
    using Assets.scripts.mastermind.UI;
    using global::mastermind.core.util;
    using global::mastermind.hol.gamedata.models;
    using global::mastermind.hol.gamedata.models.dungeon;
    using global::mastermind.hol.gamedata.models.iap;
    using global::mastermind.hol.gamedata.models.item;
    using global::mastermind.hol.gamedata.models.leaderboard;
    using UnityEngine;

    public class HowToGetView : GenericScrollView<HowToGetCellView, IHowToGetDisplayModel>
    {
        [SerializeField]
        public UILabel PowerLabel;

		[SerializeField]
		public UILabel ItemLabel;

        /// <summary>
        /// The counter is passed by ref so numbering continues from one adder call to the next.
        /// </summary>
        private delegate List<IHowToGetDisplayModel> AddModelsAction(IStaticHowToGet staticModel, ref int i);

        /// <summary>
        /// A static table cannot bind instance methods directly, so each entry takes the view and
        /// returns that view's bound adder.
        /// </summary>
        private delegate AddModelsAction AddModelsFunc(HowToGetView self);

        private static Dictionary<HowToGetType, AddModelsFunc> _actions = new Dictionary<HowToGetType, AddModelsFunc>
        {
            { HowToGetType.DUNGEON, x => x.AddDungeons },
            { HowToGetType.IAP, x => x.AddIaps },
            { HowToGetType.ITEM, x => x.AddItems },
            { HowToGetType.LEADERBOARD, x => x.AddLeaderboards }
        };

        public void Populate(string itemName, List<int> howToGetIds)
        {
            PowerLabel.text = NumberFormatter.Format(RemoteDataModel.Instance.GetPlayerPower());
			ItemLabel.SetKey(itemName);

            List<IStaticHowToGet> techTrees = StaticDataModel.Instance.GetWhereIdIn<IStaticHowToGet>(howToGetIds);
            List<IHowToGetDisplayModel> displayModels = new List<IHowToGetDisplayModel>();
            // Running index shared by all adders; for example, two dungeons followed by one IAP
            // get the menu ids "0", "1" and "2".
            int i = 0;
            foreach (IStaticHowToGet techTree in techTrees)
            {
                // A type missing from the table throws KeyNotFoundException here.
                displayModels.AddRange(_actions[techTree.Type](this)(techTree, ref i));
            }
            Populate(displayModels);
        }

        #region Adding models base on Type
        private List<IHowToGetDisplayModel> AddDungeons(IStaticHowToGet staticModel, ref int i)
        {
            List<IHowToGetDisplayModel> displayModels = new List<IHowToGetDisplayModel>();
            List<IStaticDungeon> staticModels = StaticDataModel.Instance.GetWhereIdIn<IStaticDungeon>(staticModel.Values);
            // Sort order: active limited dungeons first, least time remaining first and then by
            // DisplayOrder; next, unlocked non-limited ones by DisplayOrder. For the rest, two
            // limited dungeons are compared by time until start, and any other pair by
            // DisplayOrder.
            staticModels.Sort((x, y) => {
                if (x.IsLimited() && x.IsActive() && y.IsLimited() && y.IsActive())
                {
                    int result = x.GetTimeSpanRemaining().CompareTo(y.GetTimeSpanRemaining());
                    return result != 0 
                        ? result 
                        : x.DisplayOrder.CompareTo(y.DisplayOrder);
                }
                else if (x.IsLimited() && x.IsActive())
                {
                    return -1;
                }
                else if (y.IsLimited() && y.IsActive())
                {
                    return 1;
                }
                else if (!x.IsLimited() && !y.IsLimited() && x.IsUnlocked() && y.IsUnlocked())
                {
                    return x.DisplayOrder.CompareTo(y.DisplayOrder);
                }
                else if (!x.IsLimited() && x.IsUnlocked())
                {
                    return -1;
                }
                else if (!y.IsLimited() && y.IsUnlocked())
                {
                    return 1;
                }
                else 
                {
                    if (x.IsLimited() && y.IsLimited())
                    {
                        return x.GetTimeSpanTillStart().CompareTo(y.GetTimeSpanTillStart());
                    }
                    else
                    {
                        return x.DisplayOrder.CompareTo(y.DisplayOrder);
                    }
                }
            });
            foreach (IStaticDungeon dungeon in staticModels)
            {
				if (displayModels.Count > staticModel.MaxNumShown)
				{
					break;
				}

                // i++ gives this model the current counter value and advances it for the next
                // model.
                displayModels.Add(new HowToGetDisplayModel(staticModel, dungeon, i++));
            }

            return displayModels;
        }

        private List<IHowToGetDisplayModel> AddIaps(IStaticHowToGet staticModel, ref int i)
        {
            List<IHowToGetDisplayModel> displayModels = new List<IHowToGetDisplayModel>();
            foreach (int value in staticModel.Values)
            {
				if (displayModels.Count > staticModel.MaxNumShown)
				{
					break;
				}

                // Each id is looked up one at a time; inactive IAPs are skipped and do not use up
                // an index.
                IStaticIap iap = StaticDataModel.Instance.Get<IStaticIap>(value);
                if (iap.IsActive())
                {
                    displayModels.Add(new HowToGetDisplayModel(staticModel, iap, i++));
                }
            }
            return displayModels;
        }

        private List<IHowToGetDisplayModel> AddItems(IStaticHowToGet staticModel, ref int i)
        {
            List<IHowToGetDisplayModel> displayModels = new List<IHowToGetDisplayModel>();
            foreach (int value in staticModel.Values)
            {
				if (displayModels.Count > staticModel.MaxNumShown)
				{
					break;
				}

                IStaticItem item = StaticDataModel.Instance.Get<IStaticItem>(value);
                //Skip non salable or not active item
                if (item.IsActive() && item.InStore)
                {
                    // Only the items that are kept use up an index, so the menu ids stay
                    // consecutive.
                    displayModels.Add(new HowToGetDisplayModel(staticModel, item, i++));
                }
            }
            return displayModels;
        }

        private List<IHowToGetDisplayModel> AddLeaderboards(IStaticHowToGet staticModel, ref int i)
        {
            List<IHowToGetDisplayModel> displayModels = new List<IHowToGetDisplayModel>();
            List<IStaticLeaderboard> staticModels = StaticDataModel.Instance.GetWhereIdIn<IStaticLeaderboard>(staticModel.Values);
            // Active leaderboards come first, those ending soonest first; inactive ones follow,
            // those starting soonest first.
            staticModels.Sort((x, y) => {
                if (x.IsActive() && y.IsActive())
                {
                    return x.GetTimeSpanRemaining().CompareTo(y.GetTimeSpanRemaining());
                }
                else if (x.IsActive() && !y.IsActive())
                {
                    return -1;
                }
                else if (!x.IsActive() && y.IsActive())
                {
                    return 1;
                }
                else // not active but sort by timer
                {
                    return x.GetTimeSpanTillStart().CompareTo(y.GetTimeSpanTillStart());
                }
            });
            foreach (IStaticLeaderboard leaderboard in staticModels)
            {
                if(displayModels.Count > staticModel.MaxNumShown)
                {
                    break;
                }

                // As with dungeons, the shared counter gives each row its menu id.
                displayModels.Add(new HowToGetDisplayModel(staticModel, leaderboard, i++));
            }

            return displayModels;
        }
        #endregion
    }
}
