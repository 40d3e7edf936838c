/*
 * Declares four signal types for the heroes screens: one with no payload, one carrying an int, one
 * carrying a PlayerEquipment, and one carrying a HeroesTabs value with a PlayerEquipment.
 */
using Assets.scripts.mastermind.UI;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.config;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.localization;
using Assets.scripts.mastermind.hol.common;
using strange.extensions.signal.impl;
using Assets.scripts.mastermind.hol.net;

namespace Assets.scripts.mastermind.hol.heroes
{
	public class HeroesShowHeroesSignal : Signal
	{
	}

	public class HeroesShowHeroSignal : Signal<int>
	{
	}

	public class HeroesShowHeroEquipmentSignal : Signal<PlayerEquipment>
	{
	}

	public class HeroesSelectTabSignal : Signal<HeroesTabs, PlayerEquipment>
	{
	}
}
