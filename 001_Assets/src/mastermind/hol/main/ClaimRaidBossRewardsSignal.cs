/*
 * Declares a signal carrying one IRaidBossRewardDisplayModel to its listeners.
 */
using strange.extensions.signal.impl;
using Assets.scripts.mastermind.hol.worldmap_raidboss.models;

namespace mastermind.hol.main
{
	public class ClaimRaidBossRewardsSignal : Signal<IRaidBossRewardDisplayModel>
	{
		
	}
}
