/*
 * Stores a goal row and answers time questions for goals that repeat. RecurrenceStartTime and
 * RecurrenceSeconds, both in Unix seconds, define a fixed grid of intervals starting at
 * RecurrenceStartTime. GetStartDate and TimeSpanWithinCurrentRecurringInterval locate now on that
 * grid with the same modulo steps: one returns the interval's start, the other its remaining time.
 * A RecurrenceSeconds of zero or less means the goal does not repeat. Claim effects are stored as
 * ids and resolved through StaticDataModel on each read.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ProtoBuf;
using mastermind.core.util;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.requirement;

namespace mastermind.hol.gamedata.models.goal
{
    /// <summary>
    /// A quest or achievement: what it counts, its chain, its rewards and, for daily goals, the
    /// interval it repeats in.
    /// </summary>
    [ProtoContract]
    public class StaticGoal : StaticModel, IStaticGoal
    {
        [ProtoMember(1)]
        public string Title { get; set; }

        [ProtoMember(2)]
        public string Description { get; set; }

        [ProtoMember(3)]
        public int ChainId { get; set; }

        [ProtoMember(4)]
        public int ChainStep { get; set; }

        [ProtoMember(5)]
        public RequirementType RequirementType { get; set; }

        [ProtoMember(6)]
        public List<StaticRequirementConstraint> RequirementConstraints { get; set; }

        [ProtoMember(7)]
        public List<StaticCurrencyRewardsRef> CurrencyRewards { get; set; }

        [ProtoMember(8)]
        public List<StaticResourceRewardsRef> ResourceRewards { get; set; }

        [ProtoMember(9)]
        public int LootCategoryGroupId { get; set; }

        [ProtoMember(10)]
        public int VipXpReward { get; set; }

        [ProtoMember(11)]
        public ClientDisplayType ClientDisplayType { get; set; }

        [ProtoMember(12)]
        public long RecurrenceStartTime { get; set; }

        [ProtoMember(13)]
        public long RecurrenceSeconds { get; set; }

        /// <summary>
        /// Time left in the current interval of a repeating goal; TimeSpan.MaxValue when the goal
        /// does not repeat.
        /// </summary>
        /// <summary>
        /// When the current interval of a repeating goal began; RecurrenceStartTime for a goal
        /// that does not repeat.
        /// </summary>
        public MmDateTime GetStartDate(MmDateTime now = null)
        {
            long start = RecurrenceStartTime;
            // Example with start 1000 and interval 86400: now 177400 gives elapsed 176400 % 86400
            // = 3600, so the interval began at 173800.
            if (RecurrenceSeconds > 0)
            {
                long time = (now ?? MmDateTime.Now).UnixTime;
                long elapsed = (time - RecurrenceStartTime) % RecurrenceSeconds;
                // C# % keeps the sign of the dividend, so a now before RecurrenceStartTime gives a
                // negative remainder. Now 500 gives -500, which is corrected to 85900, making the
                // start -85400, one interval before 1000.
                if (elapsed < 0)
                {
                    elapsed += RecurrenceSeconds;
                }
                start = time - elapsed;
            }
            return StaticEventDataModel.FromUnixTime(start);
        }

        public TimeSpan TimeSpanWithinCurrentRecurringInterval(MmDateTime now)
        {
            if (RecurrenceSeconds <= 0)
            {
                return TimeSpan.MaxValue;
            }
            // Uses the same arithmetic as GetStartDate, so start + RecurrenceSeconds always equals
            // now + the returned span. Change both methods together.
            long time = (now ?? MmDateTime.Now).UnixTime;
            long elapsed = (time - RecurrenceStartTime) % RecurrenceSeconds;
            if (elapsed < 0)
            {
                elapsed += RecurrenceSeconds;
            }
            // At an exact boundary elapsed is 0 and a full interval is returned, never zero. With
            // the example above, now 177400 leaves 86400 - 3600 = 82800 seconds.
            return TimeSpan.FromSeconds(RecurrenceSeconds - elapsed);
        }

        [ProtoMember(14)]
        public int RequirementQuantity { get; set; }

        [ProtoMember(15)]
        public int HomeDisplayOrder { get; set; }

        [ProtoMember(16)]
        public string HomeIcon { get; set; }

        [ProtoMember(17)]
        public string GoogleAchievementId { get; set; }

        [ProtoMember(18), JsonProperty("home_icon_claim_vfx")]
        public int HomeIconClaimVfxId { get; set; }

        [ProtoMember(19), JsonProperty("home_icon_claim_sfx")]
        public int HomeIconClaimSfxId { get; set; }

        [JsonIgnore, ProtoIgnore]
        public IStaticVisualFx HomeIconClaimVfx { get { return StaticDataModel.Instance.Get<IStaticVisualFx>(HomeIconClaimVfxId); } }

        [JsonIgnore, ProtoIgnore]
        public IStaticSoundFx HomeIconClaimSfx { get { return StaticDataModel.Instance.Get<IStaticSoundFx>(HomeIconClaimSfxId); } }

        [ProtoMember(20)]
        public string DetailTitle { get; set; }
    }
}
