/*
 * Declares equipment signals: two success signals carry an int or nothing, and the others carry a
 * PlayerEquipment.
 */
using mastermind.hol.gamedata.models.equipment;
using strange.extensions.signal.impl;

namespace mastermind.hol.main
{
	public class EquipSuccessSignal : Signal<int>
	{
	}

	public class SalvageSuccessSignal : Signal
	{
	}

	public class EquipRequestSignal : Signal<PlayerEquipment>
	{
	}

	public class UpgradeEnhanceEquipmentCompleteSignal : Signal<PlayerEquipment>
	{
	}

	/// <summary>
	/// Dispatches a bool alongside the equipment, in that argument order.
	/// </summary>
	public class UpgradeEvolveEquipmentCompleteSignal : Signal<bool, PlayerEquipment>
	{

	}

	public class ViewEquipmentDetailsSignal : Signal<PlayerEquipment>
	{
	}
}
