/*
 * Drives one inventory grid cell that shows either a piece of equipment or a stack of materials,
 * filling icons, rarity stars, labels and power or count text from the player data passed to
 * PopulateEquipment or PopulateMaterial. The populate call chosen also decides which touch
 * handlers are attached, and OnDestroy removes the same set, so ViewConfig should be set before
 * populating and left unchanged afterwards. Taps are not acted on here but forwarded outward
 * through the internal signals. For materials with tap-and-hold enabled, a press dispatches one
 * unit at once, and Update then repeats the add or remove signal with a growing quantity until
 * release.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using strange.extensions.signal.impl;
using mastermind.gamedata.util;
using mastermind.core.util;

using Assets.scripts.mastermind.UI;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.settings.model;
using Assets.scripts.mastermind.hol.profile.inventory;
using Assets.scripts.mastermind.hol.util;

using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.main;

namespace Assets.scripts.mastermind.hol.profile.inventory
{
	public class InventoryCellView : MonoBehaviour 
	{
		/// <summary>
		/// Prefix shared by both name builders, so every cell's GameObject name starts the same
		/// way.
		/// </summary>
		private const string 	PREFIX = "inventory_";

		[SerializeField]
		public UIEventTrigger InventoryEventTrigger 	= null;
		[SerializeField]
		public GameObject     PowerWidget                = null;
		[SerializeField]
		public UILabel        PowerLabel                 = null;
		[SerializeField]
		public UISprite       Icon                       = null;
        [SerializeField]
        public UISprite       SkillIcon                  = null;
		[SerializeField]
		public UILabel        EquipmentLabel             = null;
		[SerializeField]
		public GameObject     EquippedIndicator          = null;
		[SerializeField]
		public UIToggle       SelectionToggle            = null;
		[SerializeField]
		public GameObject     SelectionIndicator         = null;
		[SerializeField]
		public GameObject     ContextualActionButton        = null;
		[SerializeField]
		public UITable        RarityTable                = null;
		[SerializeField]
		public GameObject     NewLabel                   = null;

		/// <summary>
		/// Raised with the cell's equipment when an equipment cell is clicked.
		/// </summary>
		internal Signal<PlayerEquipment>             EquipmentTappedSignal = new Signal<PlayerEquipment>();
		/// <summary>
		/// Carries the material and a quantity to add: 1 for a single tap or press, larger during
		/// accelerated hold repeats.
		/// </summary>
		internal Signal<PlayerItem, int>             MaterialTappedSignal = new Signal<PlayerItem, int>();
		/// <summary>
		/// Raised on release to tell listeners that a hold has ended.
		/// </summary>
		internal Signal                              MaterialReleaseSignal = new Signal();
		/// <summary>
		/// Counterpart of MaterialTappedSignal for removing quantities, started by OnRemovePress
		/// and repeated by Update.
		/// </summary>
		internal Signal<PlayerItem, int>             RemoveEnhanceMaterialSignal = new Signal<PlayerItem, int>();

		public PlayerEquipment 						PlayerEquipment;
		public PlayerItem     						PlayerItem;
		public InventoryCellViewConfig 				ViewConfig;
		
		/// <summary>
		/// Nullable so the first UpdateEquipment call always applies the equipped state, even when
		/// that state is false.
		/// </summary>
		private bool? 								_equipped;
		/// <summary>
		/// Owned quantity captured in PopulateMaterial and used as the denominator in the count
		/// label.
		/// </summary>
		private int                                 _count;

        /// <summary>
        /// Seconds accumulated while held; reset to the delay after each repeat so later repeats
        /// come once per repeat interval.
        /// </summary>
        private float                               _tapAndHoldTimer;
        private bool                                _tapAndHold;
        /// <summary>
        /// The signal that Update repeats: the add signal after OnItemPress or the remove signal
        /// after OnRemovePress.
        /// </summary>
        private Signal<PlayerItem, int>             _currentTapAndHoldSignal;
        /// <summary>
        /// Grows multiplicatively on each repeat and is floored and capped before being dispatched.
        /// </summary>
        private float                               _tapAndHoldQuantityPerTick;

		/// <summary>
		/// Gives every cell a default config (selectable, no info button, power diff shown, no
		/// tap-and-hold), which callers can replace before populating.
		/// </summary>
		public InventoryCellView()
		{	
			ViewConfig = new InventoryCellViewConfig();	
		}

		void Start()
		{
			// Keeps the selection indicator in step with the toggle for the life of the cell.
			EventDelegate.Add(SelectionToggle.onChange, UpdateSelected);
		}
		
		void OnDestroy()
		{
			// Mirrors the handler choice made in PopulateEquipment or PopulateMaterial; the branch
			// depends on which data field is set and on CanTapAndHold at destroy time.
			if(PlayerEquipment != null)
			{
				EventDelegate.Remove(InventoryEventTrigger.onClick, OnEquipmentTapped);
			}
			else if(PlayerItem != null)
			{
				if(ViewConfig.CanTapAndHold)
                {
                    EventDelegate.Remove(InventoryEventTrigger.onPress, OnItemPress);
                    EventDelegate.Remove(InventoryEventTrigger.onRelease, OnRelease);
                }
                else
				{
					EventDelegate.Remove(InventoryEventTrigger.onClick, OnItemTapped);
				}
			}

			EventDelegate.Remove(SelectionToggle.onChange, UpdateSelected);
		}

		void OnEnable()
		{
			// Lays the rarity stars out again, since their active set may have changed while the
			// cell was disabled.
			RarityTable.Reposition();
		}
		
		public static string GameObjectNameForEquipment(PlayerEquipment playerEquipment)
		{
			// For example, a static name of Sword gives inventory_Sword.
			return string.Format("{0}{1}",PREFIX, playerEquipment.StaticEquipment.Name);
		}
		
		public static string GameObjectNameForItem(PlayerItem playerItem)
		{
			return string.Format("{0}{1}",PREFIX, playerItem.StaticItem.Name);
		}
		
		public void PopulateEquipment(PlayerEquipment playerEquipment, PlayerEquipment currentEquipment, MmDateTime lastSeenTime, bool useAtlasCache = false)
		{
			PlayerEquipment = playerEquipment;
            PlayerItem = null;
			
			EventDelegate.Add(InventoryEventTrigger.onClick, OnEquipmentTapped);
			
			if(playerEquipment != null)
			{
                // Marks equipment as new only when it was created after the last-seen time; a null
                // time hides the marker.
                NewLabel.SetActive(lastSeenTime != null && playerEquipment.TimeCreated > lastSeenTime.DateTime);

				transform.name = GameObjectNameForEquipment(playerEquipment);
                string equipmentSpriteName = playerEquipment.StaticEquipment.Icon;
                // Skips the atlas load when the icon already shows this sprite with an atlas
                // assigned.
                if(Icon.spriteName != equipmentSpriteName || Icon.atlas == null)
                {
                    AtlasLoader.Instance.LoadCachedAtlasForSprite(equipmentSpriteName, delegate(UIAtlas atlas, bool cached)
                    {
                        // When caching was not requested, or the atlas came from the cache, the
                        // sprite is set at once; otherwise it is deferred through
                        // DelayAtlasPopulate.
                        if(cached || !useAtlasCache)
                        {
                            Icon.atlas = atlas;
                            Icon.spriteName = equipmentSpriteName;
                        }
                        else
                        {
                            ThreadHelper.Instance.StartCoroutine(DelayAtlasPopulate(Icon, atlas, equipmentSpriteName));
                        }
                    });
                }

                // Skill
                SkillIcon.gameObject.SetActive(playerEquipment.Skills.Count > 0);
                if(playerEquipment.Skills.Count > 0)
                {
                    // The icon shown is that of the activatable skill, not necessarily the first
                    // entry in Skills.
                    string skillSpriteName = playerEquipment.GetActivatableSkill().StaticSkill.Icon;
                    if(SkillIcon.spriteName != skillSpriteName || SkillIcon.atlas == null)
                    {
                        AtlasLoader.Instance.LoadCachedAtlasForSprite(skillSpriteName, delegate(UIAtlas atlas, bool cached)
                        {
                            if(cached || !useAtlasCache)
                            {
                                SkillIcon.atlas = atlas;
                                SkillIcon.spriteName = skillSpriteName;
                            }
                            else
                            {
                                ThreadHelper.Instance.StartCoroutine(DelayAtlasPopulate(SkillIcon, atlas, skillSpriteName));
                            }
                        });
                    }
                }

				RarityTable.gameObject.SetActive(true);

				int rarity = playerEquipment.StaticEquipment.Rarity.Id;
				int i = 0;
                // Children are enumerated in hierarchy order, so a rarity id of 3 keeps the first
                // three stars and hides the rest.
                foreach(Transform child in RarityTable.transform)
                {
                    child.gameObject.SetActive(i<rarity);
					i++;
                }
				RarityTable.Reposition();

                // The name label appears only when the battle debug flag for item names is set.
                EquipmentLabel.gameObject.SetActive(BattleDebugSettings.Instance.Flags.Has(BattleDebugFlag.ShowItemNames));
				EquipmentLabel.SetKey(playerEquipment.StaticEquipment.DisplayName);
                ContextualActionButton.SetActive(ViewConfig.ShowInfo);
                SetPowerLabel(currentEquipment);
                SelectionToggle.enabled = true;
			}
			else
			{
				// Empty slot: clears the visuals and disables selection so the cell cannot be
				// toggled.
				NewLabel.SetActive(false);
				RarityTable.gameObject.SetActive(false);
				Icon.spriteName = string.Empty;
                SkillIcon.gameObject.SetActive(false);
                SkillIcon.spriteName = string.Empty;
				EquipmentLabel.SetKey(string.Empty);
                ContextualActionButton.SetActive(false);
                PowerLabel.text = string.Empty;
                PowerWidget.SetActive(false);
                SelectionToggle.enabled = false;
			}
		}

        /// <summary>
        /// Applies the atlas and sprite after waiting three times the hero-select camera transition
        /// length; a 0.5 s transition gives a 1.5 s wait.
        /// </summary>
        private IEnumerator DelayAtlasPopulate(UISprite icon, UIAtlas atlas, string spriteName)
        {
            yield return new WaitForSeconds((float)StaticGameProp.HeroSelectCamTransitionLengthSeconds * 3);
            icon.atlas = atlas;
            icon.spriteName = spriteName;
        }
		
		public void PopulateMaterial(PlayerItem playerItem)
		{
			PlayerEquipment = null;
			PlayerItem = playerItem;
			// The quantity is captured once, and later count labels use this value until the cell
			// is populated again.
			_count = playerItem.Quantity;

            if(ViewConfig.CanTapAndHold)
            {
                EventDelegate.Add(InventoryEventTrigger.onPress, OnItemPress);
                EventDelegate.Add(InventoryEventTrigger.onRelease, OnRelease);
            }
            else
            {
                EventDelegate.Add(InventoryEventTrigger.onClick, OnItemTapped);
            }
            
			transform.name = GameObjectNameForItem(playerItem);
			// Uses the plain loader, so material icons are assigned whenever the callback arrives,
			// with no deferral.
			AtlasLoader.Instance.LoadAtlasForSprite(playerItem.StaticItem.DisplayIcon, delegate(UIAtlas atlas)
			{	
				Icon.atlas = atlas; 
				Icon.spriteName = playerItem.StaticItem.DisplayIcon;
			});
			
			IStaticSkill staticSkill = playerItem.StaticItem.StaticSkill;
			// Resets the skill overlay position, which equipment cells leave untouched.
			SkillIcon.transform.localPosition = Vector3.zero;            
            SkillIcon.gameObject.SetActive(staticSkill != null);
            if (staticSkill != null)
                AtlasLoader.Instance.LoadAtlasForSprite(staticSkill.Icon, delegate(UIAtlas atlas) 
				{
                    // Hides the overlay again if no atlas was found for the skill icon.
                    SkillIcon.gameObject.SetActive(atlas != null);
					if(atlas != null)
					{
						SkillIcon.atlas = atlas; 
						SkillIcon.spriteName = staticSkill.Icon;
					}
				});
			
			int rarity = playerItem.StaticItem.Rarity.Id;
			int j = 0;
            foreach(Transform child in RarityTable.transform)
            {
                child.gameObject.SetActive(j<rarity);
				j++;
            }
			RarityTable.Reposition();

            EquipmentLabel.gameObject.SetActive(BattleDebugSettings.Instance.Flags.Has(BattleDebugFlag.ShowItemNames));
			EquipmentLabel.text = playerItem.StaticItem.DisplayName;
			ContextualActionButton.SetActive(false);
            SetMaterialCount(_count);
			EquippedIndicator.SetActive(false);
			NewLabel.SetActive(false);
            // Unlike equipment cells, whose selection is always enabled, material cells follow the
            // config.
            SelectionToggle.enabled = ViewConfig.Selectable;
		}
		
		private void UpdateSelected()
		{
			// The indicator shows only when the config allows selection and the toggle is on.
			SelectionIndicator.SetActive(ViewConfig.Selectable && SelectionToggle.value);
		}
		
		public void UpdateEquipment(PlayerEquipment equippedEquipment)
		{
			// Refreshes the held equipment from the remote model's list, so power and equipped
			// state use current data.
			PlayerEquipment = RemoteDataModel.Instance.PlayerEquipmentList.GetEquipment(PlayerEquipment);

            SetPowerLabel(equippedEquipment);

            if(equippedEquipment != null)
            {
                bool value = equippedEquipment.UniqueId == PlayerEquipment.UniqueId;
                // Acts only on a change of equipped state or on the first call, and clears the
                // toggle whenever it applies the state; a null equippedEquipment leaves the
                // indicator as it was.
                if(value != (_equipped ?? false) || _equipped == null)
                {
                    _equipped = value;
                    EquippedIndicator.SetActive(value);
                    SelectionToggle.value = false;
                }
            }
		}

        public void UpdateUsedMaterialCount(int countDiff)
        {
            // A zero diff during a hold ends the hold, which stops the repeats in Update and
            // dispatches the release signal.
            if(countDiff == 0 && _tapAndHold)
                OnRelease();

            SetMaterialCount(_count, countDiff);
            // The selection marker and action button appear only while some of this material is in
            // use.
            SelectionIndicator.gameObject.SetActive(countDiff > 0);
            ContextualActionButton.SetActive(countDiff > 0);
        }

        /// <summary>
        /// With no current equipment, the absolute power score is shown in green. Otherwise, if
        /// ShowPowerDiff is set, the difference is shown: 120 against 100 gives 20 in green, and 90
        /// against 100 gives -10 in red. A zero score or difference hides the power widget.
        /// </summary>
        private void SetPowerLabel(PlayerEquipment currentEquipment)
        {
            if(currentEquipment == null)
            {
                PowerLabel.gameObject.SetActive(true);
                float powerScore = PlayerEquipment.PowerScore;
                PowerWidget.SetActive(Mathf.Abs(powerScore) > 0);
                PowerLabel.text = powerScore.ToString();
                PowerLabel.GetComponent<MMStyledComponent>().LabelStyle = "content_label_green";
            }
            else if(ViewConfig.ShowPowerDiff)
            {
                PowerLabel.gameObject.SetActive(true);
                float difference = PlayerEquipment.PowerScore - currentEquipment.PowerScore;
                PowerWidget.SetActive(Mathf.Abs(difference) > 0);
                PowerLabel.text = difference.ToString();
                PowerLabel.GetComponent<MMStyledComponent>().LabelStyle = difference > 0 ? "content_label_green" : "content_label_red";
            }
            else
            {
                PowerWidget.SetActive(false);
            }
        }

        /// <summary>
        /// Reuses the power label: with no used count it reads x5 for five owned, and with two used
        /// of five it reads 2/5.
        /// </summary>
        private void SetMaterialCount(int count, int usedCount = 0)
        {
            PowerLabel.text = usedCount == 0 ? 
                            string.Format("x{0}", count) : 
                            string.Format("{0}/{1}", usedCount, count);
        }
		
		private void OnEquipmentTapped()
		{
			NewLabel.SetActive(false);
			EquipmentTappedSignal.Dispatch(PlayerEquipment);
		}

        private void OnItemTapped()
        {
            NewLabel.SetActive(false);
            MaterialTappedSignal.Dispatch(PlayerItem, 1);
        }

        /// <summary>
        /// Sends one unit immediately; Update adds the further repeats while the cell is held.
        /// </summary>
        private void OnItemPress()
        {
            NewLabel.SetActive(false);
            SfxManager.Play(ButtonTapSfxType.AddEnhanceMaterial);
            MaterialTappedSignal.Dispatch(PlayerItem, 1);
            _currentTapAndHoldSignal = MaterialTappedSignal;

            // Set state to fast increment
            _tapAndHold = true;
            _tapAndHoldTimer = 0f;
            _tapAndHoldQuantityPerTick = 1;
        }

        /// <summary>
        /// Public so a hold can be ended from outside; it stops both add and remove repeats.
        /// </summary>
        public void OnRelease()
        {
            _tapAndHold = false;
            MaterialReleaseSignal.Dispatch();
        }

        /// <summary>
        /// Starts a remove hold the same way OnItemPress starts an add hold; it does nothing on
        /// equipment cells, where PlayerItem is null.
        /// </summary>
        public void OnRemovePress()
        {
            if (PlayerItem != null)
            {
                RemoveEnhanceMaterialSignal.Dispatch(PlayerItem, 1);
                _currentTapAndHoldSignal = RemoveEnhanceMaterialSignal;

                _tapAndHold = true;
                _tapAndHoldTimer = 0f;
                _tapAndHoldQuantityPerTick = 1;
            }
        }

        private void Update()
        {
            if(_tapAndHold)
            {
                _tapAndHoldTimer += Time.deltaTime;
                // The first repeat fires after the delay plus the repeat seconds, and resetting
                // the timer to the delay makes later repeats fire once per repeat interval. With
                // 0.5 and 0.1, repeats come at 0.6, 0.7 and 0.8 s.
                if (_tapAndHoldTimer > StaticGameProp.TapAndHoldDelaySeconds + StaticGameProp.TapAndHoldRepeatSeconds)
                {
                    if(PlayerItem != null)
                    {
                        // With an acceleration of 1.5, the per-tick value runs 1.5, 2.25, 3.375,
                        // 5.06, 7.59, so the dispatched quantities are 1, 2, 3, 5, 7 and so on
                        // until capped at the max speed.
                        _tapAndHoldQuantityPerTick *= StaticGameProp.TapAndHoldAcceleration;
                        _currentTapAndHoldSignal.Dispatch(this.PlayerItem, Mathf.Min(Mathf.FloorToInt(_tapAndHoldQuantityPerTick), (int)StaticGameProp.TapAndHoldMaxSpeed));
                    }

                    _tapAndHoldTimer = StaticGameProp.TapAndHoldDelaySeconds;
                }
            }
        }
	} 

	/// <summary>
	/// Per-cell display and input options, read when the cell is populated and again when it is
	/// destroyed.
	/// </summary>
	public class InventoryCellViewConfig
	{
		public bool Selectable;
		public bool ShowInfo;
        public bool ShowPowerDiff;
        public bool CanTapAndHold;

        public InventoryCellViewConfig(bool selectable = true, bool showInfo = false, bool showPowerDiff = true, bool canTapAndHold = false)
        {
            Selectable = selectable;
            ShowInfo = showInfo;
            ShowPowerDiff = showPowerDiff;
            CanTapAndHold = canTapAndHold;
        }
    }
}
