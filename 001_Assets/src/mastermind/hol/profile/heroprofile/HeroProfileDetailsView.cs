/*
 * Fills the hero profile panel for one player hero. It shows the equipment slot cells, the floored
 * damage, health and healing totals, and two stat lists drawn into a shared table. The totals come
 * from a battle character built for that hero. Awake builds the two list views: one for equipment
 * descriptions, and one for the player's currently active enchant items with a time-left label.
 * PopulateHeroProfileDetails clears everything, fills the cells, labels and lists, then lays out
 * the table. Update forwards every frame to both list views, and taps on a slot cell are
 * re-dispatched through InventoryEquipmentSelected.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.mastermind.hol.profile.heroprofile;
using Assets.scripts.mastermind.hol.profile.heroprofile.DetailsViews;
using Assets.scripts.mastermind.hol.profile.inventory;
using mastermind.core.util;
using mastermind.hol.battlesim.model;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.config;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.notifications;
using mastermind.hol.gamedata.util;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

namespace mastermind.hol.profile.heroprofile
{
    public class HeroProfileDetailsView : View        
    {
        [SerializeField]
        public UIScrollView ProfileScrollView;
        [SerializeField]
        public UITable ProfileTable;
        [SerializeField]
        public InventoryCellView[] ItemCellViews;
        [SerializeField]
        public UILabel DamageLabel;
        [SerializeField]
        public UILabel HealthLabel;
        [SerializeField]
        public UILabel HealingLabel;
        [SerializeField]
        public GameObject DetailedStatsTitle;
        [SerializeField]
        public UILabel DetailedStatsPrefab;
        [SerializeField]
        public GameObject EnchantsTitle;
        [SerializeField]
        public HeroProfleEnchantDetailsView EnchantDetailsPrefab;
        [SerializeField]
        public GameObject SpacerPrefab;

        /// <summary>
        /// Supplies the last-seen time handed to the slot cells; it may be null, and then the
        /// current time is used instead.
        /// </summary>
        internal IInAppNotificationRemote NewEquipmentNotificationModel;        
        internal int  PlayerHeroStaticId;

        /// <summary>
        /// Raised with the equipment of a tapped slot cell, so outside listeners subscribe once
        /// here rather than to each cell.
        /// </summary>
        internal Signal<PlayerEquipment> InventoryEquipmentSelected = new Signal<PlayerEquipment>();

        /// <summary>
        /// Cutoff passed to every slot cell on population, taken from the notification model or set
        /// to now.
        /// </summary>
        private MmDateTime LastSeenTime;
        

        /// <summary>
        /// Built in Awake, so PopulateHeroProfileDetails, ResetHeroProfile and Update all need
        /// Awake to have run first; list order is the order the views draw into the table.
        /// </summary>
        private List<IProfileDetailsStatsView> _playerStatsAffixes;

        protected override void Awake()
        {
            base.Awake();

            this._playerStatsAffixes = new List<IProfileDetailsStatsView>()
            {
                new ProfileDetailsStatsViewBase<PlayerEquipment, UILabel>(
                    this.DetailedStatsTitle.GetComponent<UILabel>(),
                    this.DetailedStatsPrefab,
                    getPlayerStatsAffixesFunc: (remoteDataModel, playerHeroStaticId) =>
                    {                        
                        // Ignores the passed model and reads the shared instance, returning the
                        // hero's equipped items.
                        return RemoteDataModel.Instance.PlayerEquipmentForHero(playerHeroStaticId); 
                    },                                                      
                    setAffixFunc: (prefab, description) =>
                    {
                        prefab.text = description;
                    }
                ),


                new ProfileDetailsStatsViewBase<PlayerItem, HeroProfleEnchantDetailsView>                    
                (
                    this.EnchantsTitle.GetComponent<UILabel>(),
                    this.EnchantDetailsPrefab,                    
                    getPlayerStatsAffixesFunc: (remoteDataModel, playerHeroStaticId) =>
                    {
                        // Without an item list this returns null rather than an empty sequence.
                        if (remoteDataModel.PlayerItemList != null && remoteDataModel.PlayerItemList.Items != null)
                        {
                            // Keeps only enchants still active at the current Unix time; the
                            // filter is evaluated whenever the sequence is enumerated.
                            return remoteDataModel.PlayerItemList.Items
                                .Where(x => x.IsActiveEnchant(MmDateTime.Now.UnixTime));
                        }
                        else
                        {
                            return null;
                        }
                    },
                    setAffixFunc: (prefab, description) =>
                    {
                        prefab.NameLabel.text = description;
                    },
                    updateAffixFunc: (prefab, item) =>
                    {
                        // Driven from Update through the list view, so the abbreviated remaining
                        // time is rewritten every frame.
                        prefab.TImeLeftLabel.text = DateTimeFormatter.FormatTimeSpan(item.GetTimeRemaining(), abbreviate: true);
                    }                        
                ),           
            };            

            // The spacer stays hidden and is only handed to each list view's Draw call.
            SpacerPrefab.gameObject.SetActive(false);
        }


        public void PopulateHeroProfileDetails(int playerHeroStaticId, IInAppNotificationRemote newEquipmentNotificationModel)
        {
            // Clearing first removes the tap listeners added by the previous call, so repeated
            // population does not stack duplicate handlers on the cells.
            ResetHeroProfile();

            this.PlayerHeroStaticId = playerHeroStaticId;
            NewEquipmentNotificationModel = newEquipmentNotificationModel;            

            // Stats come from a battle character built from the hero's config at the current Unix
            // time.
            BattleHeroConfig heroConfig = BattleHeroConfig.CreateFromPlayerHeroId(playerHeroStaticId, MmDateTime.Now.UnixTime);
            IBattleCharacter battleHero = BattleCharacterProvider.Instance.Factory.CharacterWithConfig(heroConfig);                
            List<PlayerEquipment> playerHeroEquipment = RemoteDataModel.Instance.PlayerEquipmentForHero(playerHeroStaticId);

            float heroDamage = battleHero.DamageStat();
            float heroHealth = battleHero.HealthStat();
            float heroHealing = battleHero.HealingStat();

            LastSeenTime = NewEquipmentNotificationModel != null ? NewEquipmentNotificationModel.LastSeenTime() : MmDateTime.Now;

            for (int i = 0; i < ItemCellViews.Length; i++)
            {
                int slot = i;

                // Slot ids are 1-based while cell indexes are 0-based: cell 0 shows the equipment
                // whose slot Id is 1, and cell 3 shows slot Id 4. An empty slot yields null from
                // FirstOrDefault, which clears the cell.
                PlayerEquipment equipment = playerHeroEquipment.FirstOrDefault(x => x.StaticEquipment.Slot.Id == slot + 1);
                
                ItemCellViews[i].PopulateEquipment(
                    equipment, 
                    null, 
                    LastSeenTime, 
                    useAtlasCache: true);

                ItemCellViews[i].EquipmentTappedSignal.AddListener(OnEquipmentSelected);
                ItemCellViews[i].SelectionToggle.value = false;
            }

            // Floor drops the fraction before formatting, so a damage value of 1234.7 is shown as
            // 1234.
            DamageLabel.SetKey("PROFILE_STAT_DAMAGE", NumberFormatter.Format(Mathf.Floor(heroDamage)));
            HealthLabel.SetKey("PROFILE_STAT_HEALTH", NumberFormatter.Format(Mathf.Floor(heroHealth)));
            HealingLabel.SetKey("PROFILE_STAT_HEALING",  NumberFormatter.Format(Mathf.Floor(heroHealing)));
            
            // Each list view adds its rows to ProfileTable; RepositionTable afterwards lays out
            // the added rows and resets the scroll position.
            foreach (IProfileDetailsStatsView View in this._playerStatsAffixes)
            {
                View.Draw(RemoteDataModel.Instance, playerHeroStaticId, battleHero, this.ProfileTable, this.SpacerPrefab);
            }

            RepositionTable();
        }

        void ResetHeroProfile()
        {
            for (int i = 0; i < ItemCellViews.Length; i++)
            {                                
                // Null equipment and a null time clear the cell; the atlas cache is off here,
                // unlike during population.
                ItemCellViews[i].PopulateEquipment(null, null, null, useAtlasCache: false);
                ItemCellViews[i].EquipmentTappedSignal.RemoveListener(OnEquipmentSelected);
            }

            foreach (IProfileDetailsStatsView view in this._playerStatsAffixes)
            {
                view.Reset();
            }                                    
        }

        void OnEnable()
        {
            // Re-lays out the table whenever the panel becomes enabled again, not only after
            // population.
            RepositionTable();            
        }

        void RepositionTable()
        {
            ProfileTable.Reposition();
            ProfileScrollView.ResetPosition();
        }

        void OnEquipmentSelected(PlayerEquipment playerEquipment)
        {
            InventoryEquipmentSelected.Dispatch(playerEquipment);
        }

        protected override void Update()
        {
            base.Update();

            // Lets each list view refresh its rows every frame, which keeps the enchant countdowns
            // current.
            foreach (IProfileDetailsStatsView view in this._playerStatsAffixes)
            {
                view.Update();
            }            
        }        
    }
}
