/*
 * Read-only contract for a goal row, implemented by StaticGoal: text, chain position, requirement
 * type, constraints and quantity, rewards, home-screen display data and claim effects. Only the
 * two time methods take a now. The recurrence fields behind them are not exposed, so callers can
 * ask about the current interval but cannot read its length.
 */
using System;
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.requirement;

namespace mastermind.hol.gamedata.models.goal
{
    /// <summary>
    /// A row of the goal table.
    /// </summary>
    public interface IStaticGoal : IStaticModel
    {
        string Title { get; }
        string Description { get; }
        int ChainId { get; }
        int ChainStep { get; }
        RequirementType RequirementType { get; }
        List<StaticRequirementConstraint> RequirementConstraints { get; }
        List<StaticCurrencyRewardsRef> CurrencyRewards { get; }
        List<StaticResourceRewardsRef> ResourceRewards { get; }
        int LootCategoryGroupId { get; }
        int VipXpReward { get; }
        ClientDisplayType ClientDisplayType { get; }
        TimeSpan TimeSpanWithinCurrentRecurringInterval(MmDateTime now);
        MmDateTime GetStartDate(MmDateTime now = null);
        int RequirementQuantity { get; }
        int HomeDisplayOrder { get; }
        string HomeIcon { get; }
        string GoogleAchievementId { get; }
        IStaticVisualFx HomeIconClaimVfx { get; }
        IStaticSoundFx HomeIconClaimSfx { get; }
        string DetailTitle { get; }
    }
}
