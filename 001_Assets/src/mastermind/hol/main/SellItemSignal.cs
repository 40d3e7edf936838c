/*
 * Declares store and salvage signals carrying a static item (some with an int), a PlayerEquipment,
 * a PlayerItem or sell arguments.
 */
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.item;
using strange.extensions.signal.impl;

namespace mastermind.hol.main
{
	/// <summary>
	/// Plain payload for SellItemSignal: a static id and a quantity, both zero until set.
	/// </summary>
	public class SellItemSignalArgs
	{
		public SellItemSignalArgs()
		{

		}

		public int StaticId { get; set; }
		public int Quantity { get; set; }
	}

	public class BuyItemSelectorSignal : Signal<IStaticItem>
	{

	}

	public class BuyGuildItemSignal : Signal<IStaticItem, int>
	{

	}

	public class StoreBuyItemSignal : Signal<IStaticItem, int>
	{
		
	}

	public class SellItemSignal : Signal<SellItemSignalArgs>
	{

	}

	public class SalvageEquipmentSignal : Signal<PlayerEquipment>
	{

	}

	public class SellItemSucessSignal : Signal<PlayerItem>
	{

	}
}
