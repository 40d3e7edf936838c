/*
 * Declares three deep-link signals: one carries world-map parameters, one a static goal, and one
 * has no payload.
 */
using strange.extensions.signal.impl;
using mastermind.hol.gamedata.models.goal;

namespace mastermind.hol.main
{
	public class DeepLinkDungeonSignal : Signal<LoadWorldMapSignalParams>
	{
	}

	public class DeepLinkGoalSignal : Signal<IStaticGoal>
	{
	}

	public class DeepLinkSuggestedEquipmentUpgradeSignal : Signal
	{
	}
}
