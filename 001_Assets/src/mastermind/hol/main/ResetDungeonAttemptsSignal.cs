using mastermind.hol.battlesim;
using mastermind.hol.model;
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
	/// Carries an item, the currency and a callback.
	/// </summary>
	public class StorePurchaseDungeonSignal : Signal<IStaticItem, CurrencyType, EventDelegate.Callback>
	{

	}

	
	/// <summary>
	/// Raised with no payload.
	/// </summary>
	public class LoadBattleSceneSignal : Signal
	{
	}
}
