/*
 * Holds the evolve screen's widgets and a signal that passes loaded equipment to the mediator.
 * Populate only dispatches that signal, and the mediator's listener does all the UI work.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.item;

namespace Assets.scripts.mastermind.hol.upgrade_evolve
{
	public class UpgradeEvolveView : View
	{
		// serialized fields

		[SerializeField]
		public UpgradeEvolveEquipmentView UpgradeEvolveEquipmentView;

		[SerializeField]
		public GameObject EvolveContentContainer;

		[SerializeField]
		public UILabel MaterialsNeededLabel;
		
		[SerializeField]
		public UIGrid EvolveMaterialGrid;

		[SerializeField]
		public UILabel EvolveCostLabel;

		[SerializeField]
		public GameObject EvolveNotMaxLevel;

		[SerializeField]
		public GameObject EvolveFullyEvolved;

		[SerializeField]
		public UIButton EvolveButton;

		[SerializeField]
		public UIButton DoneButton;

		// public fields

		internal Signal<PlayerEquipment> OnPlayerEquipmentLoaded = new Signal<PlayerEquipment>();

		// public methods

		public void Populate(PlayerEquipment playerEquipment)
		{
			OnPlayerEquipmentLoaded.Dispatch(playerEquipment);
		}
	}
}
