/*
 * Displays one row of a how-to-get list, filled from a display model that wraps one source of a
 * given type: dungeon, in-app purchase, item or leaderboard. Populate resets the shared labels,
 * dispatches on the source type through a static table to a type-specific overload, then
 * repositions the three tables. Each overload sets the title and the recommended or cost row, and
 * all of them except the locked-dungeon path call LtqDetails to set the timer labels and the lock,
 * button and view state. When the source is limited the cell keeps it, and Update refreshes those
 * labels every frame. HowToGetDisplayModel carries the source plus a running index used as the
 * menu id.
 */
namespace Assets.scripts.mastermind.hol.popups.howtoget
{
    using System;
    using System.Collections.Generic;
    using Assets.scripts.mastermind.UI;
    using global::mastermind.hol.gamedata.models;
    using global::mastermind.hol.gamedata.models.common;
    using global::mastermind.hol.gamedata.models.dungeon;
    using global::mastermind.hol.gamedata.models.goal;
    using global::mastermind.hol.gamedata.models.item;
    using global::mastermind.hol.gamedata.models.iap;
    using global::mastermind.hol.gamedata.models.leaderboard;
    using global::mastermind.hol.gamedata.models.localization;
    using global::mastermind.core.util;
    using strange.extensions.mediation.impl;
    using System.Linq;
    using UnityEngine;

    public class HowToGetCellView : View, IGenericScrollViewCell
    {
        [SerializeField]
        public UIButton Button;

        [SerializeField]
        public UILabel TitleLabel;

        [SerializeField]
        public GameObject ViewButtonGameObject;

		[SerializeField]
		public UISprite LockIcon;

		[SerializeField]
		public GameObject LimitedGameObject;

		[SerializeField]
		public UILabel LimitedTimeLeftLabel;

		[SerializeField]
		public UILabel LimitedTimeUnlocksInLabel;

		[SerializeField]
		public UILabel UnlocksInLabel;

		[SerializeField]
		public UITable LimitedTable;

		[SerializeField]
		public UILabel EventTextLabel;

		[SerializeField]
		public GameObject RecommendedContainer;

		[SerializeField]
		public UISprite RecommendedSprite;

		[SerializeField]
		public UILabel RecommendedLabel;

		[SerializeField]
		public UILabel RecommendedAmountLabel;

		[SerializeField]
		public UITable RecommendedTable;

		[SerializeField]
		public UITable DetailsTable;

        /// <summary>
        /// Maps each HowToGetType to the overload for that type; each lambda reads the matching
        /// property of the model, so the overload is chosen at compile time. A type missing from
        /// this table makes the lookup in Populate throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<HowToGetType, Action<HowToGetCellView, IHowToGetDisplayModel>> _actions = new Dictionary<HowToGetType, Action<HowToGetCellView, IHowToGetDisplayModel>>
        {
            { HowToGetType.DUNGEON, (x, y) => x.Populate(y.Dungeon) },
            { HowToGetType.IAP, (x, y) => x.Populate(y.Iap) },
            { HowToGetType.ITEM, (x, y) => x.Populate(y.Item) },
            { HowToGetType.LEADERBOARD, (x, y) => x.Populate(y.Leaderboard) }
        };

        public IHowToGetDisplayModel Model;

        /// <summary>
        /// Set only by LtqDetails when the source is limited; while it is non-null, Update re-runs
        /// LtqDetails every frame.
        /// </summary>
        private global::mastermind.hol.gamedata.models.IStaticLimitedModel _staticLimitedModel = null;

        /// <summary>
        /// Called by the scroll view for each row; item must implement IHowToGetDisplayModel or the
        /// cast throws, and index is not used.
        /// </summary>
        public void Populate<T>(int index, T item) where T : IHolModel
        {
            //Clear old limited events model
            _staticLimitedModel = null;

            Model = (IHowToGetDisplayModel) item;
            PrePopulate();
            // The order matters: PrePopulate resets visibility before the overload turns parts on,
            // and PostPopulate lays out the tables after all labels are final.
            _actions[Model.StaticModel.Type](this, Model);
            PostPopulate();
        }

        /// <summary>
        /// Restores default visibility: recommended row shown, event text and all timer labels
        /// hidden. LockIcon, Button and ViewButtonGameObject are not touched here; LtqDetails or
        /// the locked-dungeon branch sets them.
        /// </summary>
        private void PrePopulate()
        {
            RecommendedContainer.gameObject.SetActive(true);
            EventTextLabel.gameObject.SetActive(false);

            LimitedTimeLeftLabel.gameObject.SetActive(false);
            LimitedTimeUnlocksInLabel.gameObject.SetActive(false);
            UnlocksInLabel.gameObject.SetActive(false);
        }

        /// <summary>
        /// Repositioning after the content changes lets each table lay out only the labels that are
        /// now active.
        /// </summary>
        private void PostPopulate()
        {
            RecommendedTable.Reposition();
            LimitedTable.Reposition();
            DetailsTable.Reposition();
        }

        private void Populate(IStaticDungeon model)
        {
            //Append world's map name to normal & elite dungeon name
            if (model.Type == DungeonType.CAMPAIGN)
            {
                // The localized display name is used as a format pattern, so the map name appears
                // only where that text holds {0}.
                TitleLabel.text = String.Format(LocalizationModel.Instance.Get(model.DisplayName), model.MapDisplayName);
            }
            else
            {
                BasicDetails(model);
            }

            RecommendedLabel.SetKey("RECOMMENDED_LABEL_PREFIX");
            RecommendedSprite.spriteName = "icon_power_micro";
            // The label style is picked from the player's current power and the dungeon's
            // difficulty power.
            RecommendedAmountLabel.GetComponent<MMStyledComponent>().LabelStyle = HolLabelStyle.DifficultyLabelStyle(RemoteDataModel.Instance.GetPlayerPower(), model.DifficultyPower);
            RecommendedAmountLabel.text = NumberFormatter.Format(model.DifficultyPower);

            // Unlocked dungeons go through LtqDetails, which also sets the lock, button and view
            // state; a locked dungeon skips it, is forced into the locked look below, and never
            // starts the per-frame timer refresh.
            if (model.IsUnlocked())
            {
                LtqDetails(model);

				// The event text is shown only when the value exists and is non-empty.
				if (model.MapEventText != null && !String.IsNullOrEmpty(model.MapEventText.Value))
				{
					EventTextLabel.gameObject.SetActive (true);
					EventTextLabel.SetKey (model.MapEventText.Value);
				}
            }
            else 
			{
				Button.enabled = false;
				LockIcon.gameObject.SetActive (true);
				ViewButtonGameObject.gameObject.SetActive (false);
			}
        }

        private void Populate(IStaticItem model)
        {
            BasicDetails(model);

            // Coins win: an item with both coin and badge-point costs shows the store cost, and an
            // item with neither hides the whole row.
            if (model.Costs.Any(x=>x.Type == CurrencyType.COINS))
            {
                RecommendedSprite.spriteName = CurrencyIconMapping.CurrencyIconName(CurrencyType.COINS);
                RecommendedLabel.SetKey("COST_LABEL_PREFIX");
                RecommendedAmountLabel.text = String.Format("[FFFFFE]{0}[-]", NumberFormatter.Format(model.GetStoreCost()));
            }
            else if (model.Costs.Any(x => x.Type == CurrencyType.BADGE_POINTS))
            {
                RecommendedSprite.spriteName = CurrencyIconMapping.CurrencyIconName(CurrencyType.BADGE_POINTS);
                RecommendedLabel.SetKey("COST_LABEL_PREFIX");
                RecommendedAmountLabel.text = String.Format("[FFFFFE]{0}[-]", NumberFormatter.Format(model.GetGuildStoreCost()));
            }
			else
            {
				RecommendedContainer.gameObject.SetActive(false);
			}

            LtqDetails(model);
        }

        private void Populate(IStaticIap model)
        {
            BasicDetails(model);
            // IAP rows have no cost or power to show, so the recommended row is hidden.
            RecommendedContainer.gameObject.SetActive(false);

            LtqDetails(model);
        }

        private void Populate(IStaticLeaderboard model)
        {
            BasicDetails(model);
            // Leaderboard rows likewise hide the recommended row.
            RecommendedContainer.gameObject.SetActive(false);

            LtqDetails(model);
        }

        private void BasicDetails(IStaticModel model)
        {
            TitleLabel.SetKey(model.DisplayName);
        }

        /// <summary>
        /// Sets the timer labels and the lock state. A non-limited source stays unlocked. A
        /// limited, active source shows the time left. A limited source that has not started shows
        /// the unlocks-in labels and is locked; for example, IsLimited true and IsActive false
        /// leaves unlocked false, so the lock icon shows, the button is disabled and the view
        /// button is hidden.
        /// </summary>
        private void LtqDetails(IStaticLimitedModel model)
        {
			// Stays true unless a limited source has not started; the three lines at the end apply
			// it on every call, overriding any earlier lock state.
			bool unlocked = true;

            if (model.IsLimited())
            {
                // Kept so Update keeps calling this method, which lets the labels count down and
                // the lock lift once the source becomes active.
                _staticLimitedModel = model;

                LimitedGameObject.SetActive(true);

                if (model.IsActive())
                {
                    LockIcon.gameObject.SetActive(false);
                    LimitedTimeLeftLabel.gameObject.SetActive(true);
                    // The remaining time is passed as the argument to the localized time-left
                    // text.
                    LimitedTimeLeftLabel.SetKey("TIME_LEFT_LABEL", model.GetTimeRemaining());

                    LimitedTimeUnlocksInLabel.gameObject.SetActive(false);
                    UnlocksInLabel.gameObject.SetActive(false);
                }
                else 
				{
					unlocked = false;
					LimitedTimeUnlocksInLabel.gameObject.SetActive(true);
					UnlocksInLabel.gameObject.SetActive(true);
					LimitedTimeUnlocksInLabel.text = model.GetTimeTillStart();

					LimitedTimeLeftLabel.gameObject.SetActive(false);
				}
            }

			//Reset state
			LockIcon.gameObject.SetActive(!unlocked);
			Button.enabled = unlocked;
			ViewButtonGameObject.gameObject.SetActive (unlocked);

        }

        /// <summary>
        /// Runs every frame; only limited sources are refreshed, so plain rows cost nothing extra.
        /// </summary>
        protected override void Update()
        {
            base.Update();

            if (_staticLimitedModel != null)
            {
                LtqDetails(_staticLimitedModel);
            }
        }
    }

    /**
    * Class to actually get data from static and pass it to cell view.
    */
    public class HowToGetDisplayModel : IHolModel, IHowToGetDisplayModel
    {
        /// <summary>
        /// Shared by the four public constructors; the index becomes the MenuId string, so 3 gives
        /// "3". Each public constructor fills one source property and leaves the others null, and
        /// the cell reads the one chosen by StaticModel.Type, so the two must agree.
        /// </summary>
        HowToGetDisplayModel(IStaticHowToGet staticHowToGet, int i)
        {
            StaticModel = staticHowToGet;
            MenuId = i.ToString();
        }

        public HowToGetDisplayModel(IStaticHowToGet staticHowToGet, IStaticDungeon dungeon, int i) : this(staticHowToGet, i)
        {
            Dungeon = dungeon;
        }

        public HowToGetDisplayModel(IStaticHowToGet staticHowToGet, IStaticIap iap, int i) : this(staticHowToGet, i)
        {
            Iap = iap;
        }

        public HowToGetDisplayModel(IStaticHowToGet staticHowToGet, IStaticItem item, int i) : this(staticHowToGet, i)
        {
            Item = item;
        }

        public HowToGetDisplayModel(IStaticHowToGet staticHowToGet, IStaticLeaderboard leaderboard, int i) : this(staticHowToGet, i)
        {
            Leaderboard = leaderboard;
        }

        public String MenuId { get; set; }
        public IStaticHowToGet StaticModel { get; set; }
        public IStaticDungeon Dungeon { get; set; }
        public IStaticIap Iap { get; set; }
        public IStaticItem Item { get; set; }
        public IStaticLeaderboard Leaderboard { get; set; }
    }
}
