/*
 * Drives the hero screen's profile, equipment and material tabs for the hero last shown through
 * HeroesShowHeroSignal, and reacts to equip, salvage and sell results. Every tab change routes
 * through HeroesSelectTabSignal to LoadTab, which clears the current selection and hides both
 * detail containers before filling the chosen tab. Handlers share the current hero id, the
 * selected equipment or material, and the sort config of the tab loaded last, which the sort popup
 * and later reloads reuse. Tapping the same equipment or material twice deselects it, and the town
 * hero display is toggled to match. Each listener added in OnRegister is removed in OnRemove.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.heroes;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.property;
using strange.extensions.mediation.impl;
using mastermind.hol.main;
using mastermind.hol.profile.inventory;

namespace mastermind.hol.profile.heroprofile
{
    public class HeroProfileMediator : Mediator
    {
        [Inject]
        public HeroProfileView View { get; set; }
        [Inject]
        public IRemoteDataModel RemoteDataModel { get; set; }
        
        [Inject]
        public IPopupManager PopupManager { get; set; }
        [Inject]
        public HeroesShowHeroSignal HeroesShowHeroSignal { get; set; }
        [Inject]
        public SellItemSucessSignal SellItemSucessSignal { get; set; }
        [Inject]
        public ViewEquipmentDetailsSignal ViewEquipmentDetailsSignal { get; set; }
        [Inject]
        public ViewMaterialDetailsSignal ViewMaterialDetailsSignal { get; set; }
        [Inject]
        public HeroesShowHeroEquipmentSignal HeroesShowHeroEquipmentSignal { get; set; }
        [Inject]
        public HeroesSelectTabSignal HeroesSelectTabSignal { get; set; }
        [Inject]
        public TownShowSelectedHeroSignal TownShowSelectedHeroSignal { get; set; }
        [Inject]
        public EquipRequestSignal EquipRequestSignal { get; set; }
        [Inject]
        public EquipSuccessSignal EquipSuccessSignal { get; set; }
        [Inject]
        public SalvageSuccessSignal SalvageSuccessSignal { get; set; }
        [Inject]
        public LoadUpgradeSignal LoadUpgradeSignal { get; set; }

        [Inject]
        public TownPlayHeroAnimationSignal TownPlayHeroAnimationSignal { get; set; }
        [Inject]
        public TownPlayHeroVfxSignal TownPlayHeroVfxSignal { get; set; }
        

        /// <summary>
        /// Config of the most recently loaded tab; it is handed to the sort popup and reused by the
        /// sort-close and salvage reloads.
        /// </summary>
        private InventorySortConfig _activeSortConfig;
        private InventorySortConfig _equipmentSortConfig;
        /// <summary>
        /// Stays null until the material tab has been loaded once; SellItemSuccessHandler checks
        /// this before reloading materials.
        /// </summary>
        private InventorySortConfig _materialSortConfig;

        /// <summary>
        /// Hero currently shown; it is set in OnShowHero and read by the sort configs, inventory
        /// loads and success handlers.
        /// </summary>
        private int _playerHeroStaticId;

        /// <summary>
        /// Current selections, where null means nothing is selected; LoadTab clears both.
        /// </summary>
        private PlayerEquipment _playerEquipment;
        private PlayerItem _playerItem;

        public override void OnRegister()
        {
            base.OnRegister();

            HeroesShowHeroSignal.AddListener(OnShowHero);
            HeroesSelectTabSignal.AddListener(LoadTab);
            // Tab buttons only dispatch the tab signal, so button taps and tab requests from
            // elsewhere both end in LoadTab.
            EventDelegate.Add(View.ProfileTab.onClick, OnProfileTabTapped);
            EventDelegate.Add(View.EquipmentTab.onClick, OnInventoryTabTapped);
            EventDelegate.Add(View.MaterialsTab.onClick, OnMaterialTabTapped);
            EventDelegate.Add(View.SortButton.onClick, SortButtonTapped);
            HeroesShowHeroEquipmentSignal.AddListener(OnShowHeroEquipment);
            // The external show-equipment signal and inventory cell taps share one toggling
            // handler, so either source can select or deselect.
            View.Inventory.InventoryEquipmentSelected.AddListener(OnShowHeroEquipment);
            View.Inventory.InventoryMaterialSelected.AddListener(OnShowHeroMaterial);
            EventDelegate.Add(View.EquipButton.onClick, EquipItemFromInventory);
            EventDelegate.Add(View.UpgradeButton.onClick, UpgradeEquipment);
            EquipSuccessSignal.AddListener(EquipSuccessHandler);
            SalvageSuccessSignal.AddListener(SalvalgeEquipmentSuccessHandler);
            SellItemSucessSignal.AddListener(SellItemSuccessHandler);
        }

        public override void OnRemove()
        {
            HeroesShowHeroSignal.RemoveListener(OnShowHero);
            HeroesSelectTabSignal.RemoveListener(LoadTab);
            EventDelegate.Remove(View.ProfileTab.onClick, OnProfileTabTapped);
            EventDelegate.Remove(View.EquipmentTab.onClick, OnInventoryTabTapped);
            EventDelegate.Remove(View.MaterialsTab.onClick, OnMaterialTabTapped);
            EventDelegate.Remove(View.SortButton.onClick, SortButtonTapped);
            HeroesShowHeroEquipmentSignal.RemoveListener(OnShowHeroEquipment);
            View.Inventory.InventoryEquipmentSelected.RemoveListener(OnShowHeroEquipment);
            View.Inventory.InventoryMaterialSelected.RemoveListener(OnShowHeroMaterial);
            EventDelegate.Remove(View.EquipButton.onClick, EquipItemFromInventory);
            EventDelegate.Remove(View.UpgradeButton.onClick, UpgradeEquipment);
            EquipSuccessSignal.RemoveListener(EquipSuccessHandler);
            SellItemSucessSignal.RemoveListener(SellItemSuccessHandler);
            SalvageSuccessSignal.RemoveListener(SalvalgeEquipmentSuccessHandler);

            // Also detaches the view's new-equipment notification when the mediator is removed.
            View.NewEquipmentNotification.UnRegisterInAppNotification();

            base.OnRemove();
        }

        private void OnShowHero(int playerHeroStaticId)
        {
            this.View.gameObject.SetActive(true);
            // Switches to the profile tab before the id is stored; the profile branch of LoadTab
            // does not read the id.
            HeroesSelectTabSignal.Dispatch(HeroesTabs.Profile, null);
            this._playerHeroStaticId = playerHeroStaticId;
            PopulateHeroProfile(playerHeroStaticId);
        }

        private void PopulateHeroProfile(int playerHeroStaticId)
        {
            View.PopulateHeroProfile(playerHeroStaticId);

            // Reloads whichever tab's toggle is on, so a hero change or an equip refresh keeps the
            // user on the same tab.
            if (View.ProfileToggle.value)
            {
                LoadTab(HeroesTabs.Profile, null);
            }
            else if (View.EquipmentToggle.value)
            {
                LoadTab(HeroesTabs.Inventory, null);
            }
            else if (View.MaterialsToggle.value)
            {
                LoadTab(HeroesTabs.Material, null);
            }
        }

        private void OnProfileTabTapped()
        {
            HeroesSelectTabSignal.Dispatch(HeroesTabs.Profile, null);
        }

        private void OnInventoryTabTapped()
        {
            HeroesSelectTabSignal.Dispatch(HeroesTabs.Inventory, null);
        }

        private void OnMaterialTabTapped()
        {
            HeroesSelectTabSignal.Dispatch(HeroesTabs.Material, null);
        }

        private void LoadTab(HeroesTabs tab, PlayerEquipment playerEquipment)
        {
            // Any prior selection is dropped, so the town hero is shown again and both detail
            // containers close before the new tab fills.
            TownShowSelectedHeroSignal.Dispatch(true);
            View.EquipmentViewContainer.SetActive(false);
            View.MaterialViewContainer.SetActive(false);
            this._playerEquipment = null;
            this._playerItem = null;

            switch (tab)
            {
                case HeroesTabs.Profile:
                    View.ProfileToggle.value = true;
                    View.ToggleProfileEquipment(playerEquipment);
                    break;
                case HeroesTabs.Inventory:
                    View.EquipmentToggle.value = true;
                    SetupEquipmentSortConfig();
                    LoadInventory(_equipmentSortConfig);
                    // Highlights the equipment passed with the tab request; tab button taps pass
                    // null.
                    View.Inventory.SelectEquipment(playerEquipment);
                    break;
                case HeroesTabs.Material:
                    View.MaterialsToggle.value = true;
                    SetupMaterialConfig();
                    LoadInventory(_materialSortConfig);
                    break;
            }
        }

        private void SetupEquipmentSortConfig()
        {
            // A new config is built on every load and replaces the earlier one; it sorts by power
            // and carries the hero's static data as HeroClass.
            _equipmentSortConfig = new InventorySortConfig()
            {
                HeroClass = RemoteDataModel.GetPlayerHero(_playerHeroStaticId).StaticHero,
                EquipmentStatType = EquipmentStatType.Power,
            };

            _activeSortConfig = _equipmentSortConfig;

            if (View.NewEquipmentNotificationModel != null)
            {
                // Opening the equipment tab marks the new-equipment notification as seen.
                View.NewEquipmentNotificationModel.MarkAsSeen();
            }
        }

        private void SetupMaterialConfig()
        {
            _materialSortConfig = new InventorySortConfig()
            {
                HeroClass = RemoteDataModel.GetPlayerHero(_playerHeroStaticId).StaticHero,
                EquipmentStatType = EquipmentStatType.Rarity,
                InventoryType = InventoryType.Material,
                ShowEnhanceMaterials = true,
                ShowEvoMaterials = true,
            };

            _activeSortConfig = _materialSortConfig;
        }

        private void LoadInventory(InventorySortConfig inventorySortConfig)
        {
            // Cells are selectable, hide the info control, show power differences and disable
            // tap-and-hold for both inventory kinds.
            View.Inventory.InventoryCellViewConfig = new Assets.scripts.mastermind.hol.profile.inventory.InventoryCellViewConfig(
                selectable: true,
                showInfo: false,
                showPowerDiff: true,
                canTapAndHold: false);

            if (inventorySortConfig.InventoryType == InventoryType.Equipment)
            {
                // Sorted in descending order, so with power sorting an item of power 900 comes
                // before one of 850.
                var equipment = RemoteDataModel.PlayerEquipmentList
                    .GetEquipments(inventorySortConfig.GetFilterFunc())
                    .OrderByDescending(inventorySortConfig.GetSortFunc()).ToList();
                var equippedEquipment = RemoteDataModel.PlayerEquipmentForHero(_playerHeroStaticId);

                // Receives the sorted list, the hero's equipped items, an empty int list and the
                // profile's last-seen time; RefreshEquipment then runs with the same equipped
                // items.
                View.Inventory.PopulateEquipment(equipment, equippedEquipment, new List<int>(), View.LastSeenTime);
                View.Inventory.RefreshEquipment(equippedEquipment);
            }
            else if (inventorySortConfig.InventoryType == InventoryType.Material)
            {                        
                // Materials are filtered and sorted descending by the config's material functions.
                var material = RemoteDataModel.PlayerItemList.Items
                    .Where(inventorySortConfig.GetMaterialFilterFunc())
                    .OrderByDescending(inventorySortConfig.GetMaterialSortFunc()).ToList();
                
                View.Inventory.PopulateMaterial(material);
            }           
        }

        private void OnShowHeroMaterial(PlayerItem playerItem, int quantity)
        {
            // Reference comparison makes a second tap on the same item a deselect. Tapping A
            // stores A, dispatches false and opens the container. Tapping A again stores null,
            // dispatches true, closes the container and sends null to the details view.
            var isNewItemSelected = playerItem != _playerItem;
            _playerItem = isNewItemSelected ? playerItem : null;
            TownShowSelectedHeroSignal.Dispatch(!isNewItemSelected);
            View.MaterialViewContainer.SetActive(isNewItemSelected);
            ViewMaterialDetailsSignal.Dispatch(_playerItem);
        }
       
        private void OnShowHeroEquipment(PlayerEquipment playerEquipment)
        {
            // Same toggle as for materials: a repeat tap on the selected equipment clears it, and
            // the details view then receives null.
            var isNewEquipmentSelected = playerEquipment != _playerEquipment;
            _playerEquipment = isNewEquipmentSelected ? playerEquipment : null;
            ViewEquipmentDetailsSignal.Dispatch(_playerEquipment);
            TownShowSelectedHeroSignal.Dispatch(!isNewEquipmentSelected);
            View.EquipmentViewContainer.SetActive(isNewEquipmentSelected);

            if (_playerEquipment != null)
            {
                UpdateMaterialCount(_playerEquipment);
                // Looks up the player hero by the equipment's hero class id and hides Equip when
                // the item is already equipped on that hero.
                var isEquipmentEquippedOnHero = RemoteDataModel.GetPlayerHero(_playerEquipment.StaticEquipment.HeroClass.Id).IsEquippedOnHero(_playerEquipment);
                View.EquipButton.gameObject.SetActive(!isEquipmentEquippedOnHero);
                // Upgrade is shown if an evolve target exists or levels remain. Level 10 of max 10
                // with EvolveEquipmentId 0 hides it, while level 9 of 10 shows it.
                View.UpgradeButton.gameObject.SetActive(_playerEquipment.StaticEquipment.EvolveEquipmentId != 0 || (_playerEquipment).Level < _playerEquipment.StaticEquipment.MaxLevel);

                // Marks the notification as seen only when the selected item is one it reports as
                // new.
                if (View.NewEquipmentNotificationModel != null && View.NewEquipmentNotificationModel.IsNew(_playerEquipment))
                {
                    View.NewEquipmentNotificationModel.MarkAsSeen();
                }
            }
        }

        private void UpdateMaterialCount(PlayerEquipment playerEquipment)
        {
            // At max level the evolve icon replaces the material badge. Below max the badge shows
            // the total enhance-material quantity and is hidden when that total is zero.
            if (playerEquipment.Level == playerEquipment.StaticEquipment.MaxLevel)
            {
                View.ReadyForEvolveIcon.gameObject.SetActive(true);
                View.UpgradeMaterialCount.gameObject.SetActive(false);
            }
            else
            {
                View.ReadyForEvolveIcon.gameObject.SetActive(false);

                var count = GetUpgradeMaterialCount(playerEquipment);
                View.UpgradeMaterialCount.text = count.ToString();
                View.UpgradeMaterialCount.gameObject.SetActive(count > 0);
            }
        }

        private int GetUpgradeMaterialCount(PlayerEquipment playerEquipment)
        {
            // Counts enhance materials only, with evo materials excluded, using a filter config
            // set to the equipment's hero class.
            var config = new InventorySortConfig();
            config.HeroClass = playerEquipment.StaticEquipment.HeroClass;
            config.EquipmentStatType = EquipmentStatType.Power;
            config.ShowEnhanceMaterials = true;
            config.ShowEvoMaterials = false;

            var count = 0;
            var xpMats = RemoteDataModel.PlayerItemList.Items.Where(config.GetMaterialFilterFunc());
            // Sums stack quantities rather than counting stacks, so stacks of 3 and 5 give 8.
            foreach (var xpMat in xpMats)
            {
                count += xpMat.Quantity;
            }

            return count;
        }

        private void SortButtonTapped()
        {
            // The popup starts from the active tab's config, and RefreshFilteredEquipment runs
            // when it closes.
            var inventorySortView = PopupManager.LoadPopup<InventorySortView>(Popups.InventorySortView, false);
            inventorySortView.Init(_activeSortConfig);
            inventorySortView.OnClose += RefreshFilteredEquipment;
        }

        private void RefreshFilteredEquipment(InventorySortConfig inventorySortConfig)
        {
            // Reloads with _activeSortConfig and ignores the passed config.
            LoadInventory(_activeSortConfig);
        }

        private void EquipItemFromInventory()
        {
            // Requests equipping the currently selected equipment.
            EquipRequestSignal.Dispatch(_playerEquipment);
        }

        private void UpgradeEquipment()
        {
            // The second argument is true when the equipment is at max level, for example level 10
            // of 10, and false below it.
            LoadUpgradeSignal.Dispatch(_playerEquipment, _playerEquipment.Level == _playerEquipment.StaticEquipment.MaxLevel);
        }

        private void EquipSuccessHandler(int playerHeroStaticId)
        {
            // Ignored while this object is inactive in the hierarchy.
            if (gameObject.activeInHierarchy)
            {
                // Effects play on the hero named by the signal, while the refresh uses the hero
                // shown here.
                var playerHero = RemoteDataModel.GetPlayerHero(playerHeroStaticId);
                View.Inventory.RefreshEquipment(RemoteDataModel.PlayerEquipmentForHero(_playerHeroStaticId));
                PopulateHeroProfile(_playerHeroStaticId);
                View.EquipmentViewContainer.SetActive(false);
                _playerEquipment = null;
                TownShowSelectedHeroSignal.Dispatch(true);

                SfxManager.Play(StaticGameProp.EquipChangeSfx, false);
                TownPlayHeroVfxSignal.Dispatch(playerHero, StaticGameProp.EquipChangeFx);
                TownPlayHeroAnimationSignal.Dispatch(playerHero, playerHero.StaticHero.EquipAnim);
            }
        }

        private void SalvalgeEquipmentSuccessHandler()
        {
            if (gameObject.activeInHierarchy)
            {
                // Rebuilds whichever tab was loaded last, then refreshes the profile and clears
                // the selection.
                LoadInventory(_activeSortConfig);
                PopulateHeroProfile(_playerHeroStaticId);
                View.EquipmentViewContainer.SetActive(false);
                _playerEquipment = null;
                TownShowSelectedHeroSignal.Dispatch(true);
            }
        }

        private void SellItemSuccessHandler(PlayerItem playerItem)
        {
            // The sound plays on every sale, even while the screen is inactive.
            SfxManager.Play(StaticGameProp.SellItemGoldSfx, false);

            // A null item reloads the whole material list, but only while visible and after the
            // material tab has built its config. A non-null item only refreshes that item's count.
            if (playerItem == null)
            {
                if (!gameObject.activeInHierarchy || _materialSortConfig == null)
                {
                    return;
                }

                LoadInventory(_materialSortConfig);

                TownShowSelectedHeroSignal.Dispatch(true);
                View.MaterialViewContainer.SetActive(false);
                return;
            }            

            View.Inventory.RefreshMaterialCount(playerItem);
        }
    }
}
