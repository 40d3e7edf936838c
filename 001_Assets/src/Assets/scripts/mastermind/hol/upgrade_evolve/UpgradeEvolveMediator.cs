/*
 * Runs the evolve screen. The view's load signal feeds OnEvolveEquipment, which keeps the
 * equipment in _evolvingPlayerEquipment and chooses one of three states: fully evolved, not at max
 * level, or ready to evolve. It also builds the comparison panel and the material cells. The
 * evolve button dispatches the selected signal with that stored equipment. The complete signal, on
 * success, animates the change, swaps in the new equipment and shows Done. Done calls
 * OnEvolveEquipment again, which rebuilds the screen for the new equipment. The Info and Evolve
 * handlers depend on a load having happened first.
 */
using UnityEngine;
using mastermind.hol.gamedata.models.equipment;
using strange.extensions.mediation.impl;
using Assets.scripts.mastermind.hol.popups;
using mastermind.hol.upgrade;
using mastermind.hol.main;
using System.Collections.Generic;
using mastermind.hol.common;
using mastermind.hol.equipment;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.gamedata.models.property;
using Assets.scripts.mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.battle;
using mastermind.core.util;

namespace Assets.scripts.mastermind.hol.upgrade_evolve
{
	public class UpgradeEvolveMediator : Mediator
	{
		// injections

		[Inject]
		public UpgradeEvolveEquipmentSelectedSignal UpgradeEvolveEquipmentSelectedSignal { get; set; }

		[Inject]
		public UpgradeEvolveEquipmentCompleteSignal UpgradeEvolveEquipmentCompleteSignal { get; set; }

		[Inject]
		public UpgradeEvolveView View { get; set; }

		[Inject]
		public IRemoteDataModel RemoteDataModel { get; set; }

		// overrides

		public override void OnRegister()
		{
			base.OnRegister();

			View.OnPlayerEquipmentLoaded.AddListener(OnEvolveEquipment);
			UpgradeEvolveEquipmentCompleteSignal.AddListener(OnEvolveEquipmentComplete);

			// Keeps the button-to-callback pairs so OnRemove can take off exactly the delegates
			// that were added here.
			_buttonMap = new Dictionary<UIButton, EventDelegate.Callback>{
				{ View.EvolveButton, OnEvolveTapped },
			};

			foreach (KeyValuePair<UIButton, EventDelegate.Callback> kvp in _buttonMap)
			{
				EventDelegate.Add(kvp.Key.onClick, kvp.Value);
			}

			EventDelegate.Add(View.UpgradeEvolveEquipmentView.InfoButton.onClick, CompareToEvolvedInfoTapped);
			EventDelegate.Add(View.DoneButton.onClick, DoneButtonTapped);
		}

		public override void OnRemove()
		{
			View.OnPlayerEquipmentLoaded.RemoveListener(OnEvolveEquipment);
			UpgradeEvolveEquipmentCompleteSignal.RemoveListener(OnEvolveEquipmentComplete);

			foreach (KeyValuePair<UIButton, EventDelegate.Callback> kvp in _buttonMap)
			{
				EventDelegate.Remove(kvp.Key.onClick, kvp.Value);
			}
			_buttonMap.Clear();

			base.OnRemove();

			EventDelegate.Remove(View.UpgradeEvolveEquipmentView.InfoButton.onClick, CompareToEvolvedInfoTapped);
			EventDelegate.Remove(View.DoneButton.onClick, DoneButtonTapped);
		}

		// callbacks

		void OnEvolveTapped()
		{
			UpgradeEvolveEquipmentSelectedSignal.Dispatch(_evolvingPlayerEquipment);
		}

		/// <summary>
		/// With EvolveEquipmentId 0, only the fully-evolved container is shown. With a positive id,
		/// level 18 of max 20 shows the not-max-level container, and level 20 of 20 shows the
		/// evolve button instead.
		/// </summary>
		void OnEvolveEquipment(PlayerEquipment playerEquipment)
		{
			_evolvingPlayerEquipment = playerEquipment;

			// if static equipment has no evolve id, we assume the equipment is at max level
			PlayerEquipment evolvedEquipment = playerEquipment.StaticEquipment.EvolveEquipmentId > 0 ?
				PlayerEquipment.EvolveEquipment(playerEquipment) :
				playerEquipment;

			// if static equipment has no evolve id, show fully evolved container
			View.EvolveFullyEvolved.SetActive(playerEquipment.StaticEquipment.EvolveEquipmentId == 0);
			// if the current level of the player equipment is less than static equipment's max level, show the evolve not max level container
			View.EvolveNotMaxLevel.SetActive(playerEquipment.StaticEquipment.EvolveEquipmentId != 0 && !(_evolvingPlayerEquipment.Level == _evolvingPlayerEquipment.StaticEquipment.MaxLevel));
			// if the equipment is at max level, show the evolve button
			View.EvolveButton.gameObject.SetActive(_evolvingPlayerEquipment.Level == _evolvingPlayerEquipment.StaticEquipment.MaxLevel && playerEquipment.StaticEquipment.EvolveEquipmentId > 0);

			View.EvolveContentContainer.SetActive(playerEquipment.StaticEquipment.EvolveEquipmentId != 0);

			// Done stays hidden until a successful evolve turns it on.
			View.DoneButton.gameObject.SetActive(false);

			View.UpgradeEvolveEquipmentView.PopulateEquipment(playerEquipment, evolvedEquipment);
			
			// evolve cost
			if (playerEquipment.StaticEquipment.EvolveEquipmentId > 0) // has required items and can be evolved
			{
				if (playerEquipment.StaticEquipment.EvolveRequiredItems == null)
				{
					global::mastermind.core.util.Logger.Warn("static equipment with id: {0} has evolve required item id: {1} with null evolve required items",
					                  playerEquipment.StaticId, playerEquipment.StaticEquipment.EvolveEquipmentId);
					// Returning here leaves the cost label and any earlier material cells as they
					// were.
					return;
				}

				View.EvolveCostLabel.text = NumberFormatter.Format(playerEquipment.StaticEquipment.Cost.Evolve);

				// evolve material cells 
				View.EvolveMaterialGrid.GetChildList().ForEach((Transform cell) => {
					NGUITools.Destroy(cell.gameObject);
				});
				View.EvolveMaterialGrid.gameObject.SetActive(true);
				
				GameObject cellPrefab = null;
				bool materialsNeeded = false;
				foreach (StaticEvolveItemRef itemref in playerEquipment.StaticEquipment.EvolveRequiredItems)
				{
					if (cellPrefab == null)
					{
						// The prefab is loaded once per call, and only when there is at least one
						// required item.
						cellPrefab = Resources.Load<GameObject>("scenes/upgrade_evolve/EvolveMaterialCellView");
					}
					GameObject cellGo = NGUITools.AddChild(View.EvolveMaterialGrid.gameObject, cellPrefab);
					UpgradeEvolveMaterialCellView cellView = cellGo.GetComponent<UpgradeEvolveMaterialCellView>();
					cellView.PopulateMaterial(itemref.StaticItem, RemoteDataModel.PlayerQuantityForItemId(itemref.ItemId), itemref.Quantity);
					// The result is ORed over all cells, so a single short material turns the
					// header label red.
					materialsNeeded |= cellView.MaterialsNeeded;
				}

				View.MaterialsNeededLabel.SetKey("EVOLVE_MATERIALS_LABEL", materialsNeeded ? "[FF0000]" : "[FFFFFF]");
				// The grid is repositioned after all cells are added, so they are laid out
				// together.
				View.EvolveMaterialGrid.Reposition();
			}
		}

		void CompareToEvolvedInfoTapped()
		{
			// The evolved preview is rebuilt from the stored equipment, so this handler needs a
			// prior OnEvolveEquipment call.
			PlayerEquipment evolvedEquipment = _evolvingPlayerEquipment.StaticEquipment.EvolveEquipmentId > 0 ?
				PlayerEquipment.EvolveEquipment(_evolvingPlayerEquipment) :
				_evolvingPlayerEquipment;
			
			EquipmentViewConfig config = new EquipmentViewConfig();
			config.ShowXp = true;
			config.HighlightLevelDifferences = true;
			config.ShowNewAffixes = true;

			PopupManager.Instance.LoadEquipmentPopup(_evolvingPlayerEquipment, evolvedEquipment, config);
		}

		/// <summary>
		/// On failure nothing on screen changes, and the evolve button stays available.
		/// </summary>
		void OnEvolveEquipmentComplete(bool success, PlayerEquipment newPlayerEquipment)
		{
			if (success)
			{
				// show done button
				View.EvolveContentContainer.SetActive(false);
				View.DoneButton.gameObject.SetActive(true);

				// The animation receives the old equipment before the reference is replaced, so it
				// counts from the old values to the new ones.
				StartCoroutine(View.UpgradeEvolveEquipmentView.AnimateEvolution(_evolvingPlayerEquipment, newPlayerEquipment));

				// update reference
				_evolvingPlayerEquipment = newPlayerEquipment;

				// show floaty text 
				string text = LocalizationModel.Instance.Get("EVOLVE_SUCCESS_FLOATY_TEXT");
				FloatyTextManager.CreateFloatyText(FloatyTextType.UI_EvolveEquipment, text, "instructions_label", string.Empty);

				// play success sound
				SfxManager.Play(StaticGameProp.EvolveSuccessSfx, false);
			}
		}

		void DoneButtonTapped()
		{
			// Reloading with the new equipment hides Done again and picks the next state, such as
			// fully evolved or not at max level.
			OnEvolveEquipment(_evolvingPlayerEquipment);
		}

		// private fields

		Dictionary<UIButton, EventDelegate.Callback> _buttonMap;

		PlayerEquipment _evolvingPlayerEquipment;
	}
}
