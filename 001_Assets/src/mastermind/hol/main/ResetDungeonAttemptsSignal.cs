/*
 * Declares dungeon-attempt and purchase signals; two take no payload, one carries an int, and one
 * carries three values.
 */
using UnityEngine;
using strange.extensions.context.impl;
using mastermind.hol.battlesim;
using strange.extensions.signal.impl;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.item;

namespace mastermind.hol.main
{
	public class ResetDungeonAttemptsSuccessSignal : Signal
	{
		
	}

	/// <summary>
	/// Listeners receive the item, the currency type and an EventDelegate.Callback, in that order.
	/// </summary>
	public class StorePurchaseDungeonSignal : Signal<IStaticItem, CurrencyType, EventDelegate.Callback>
	{

	}

	
	public class LoadBattleSceneSignal : Signal
	{
	}

	public class ResetDungeonAttemptsSignal : Signal<int>
	{
	}
}
