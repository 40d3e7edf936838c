using System;
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models
{
    /// <summary>
    /// A row that is only available while the event named by its LimitedTag runs; a row without a
    /// tag is always available.
    /// </summary>
    public interface IStaticLimitedModel : IStaticModel
    {
        string LimitedTag { get; }

        bool IsLimited();

        bool IsActive(MmDateTime now = null);

        MmDateTime GetStartDate(MmDateTime now = null);

        TimeSpan GetTimeSpanRemaining(MmDateTime now = null);

        TimeSpan GetTimeSpanTillStart(MmDateTime now = null);

        string GetTimeRemaining(MmDateTime now = null);

        string GetTimeTillStart(MmDateTime now = null);

        List<TimeSpan> GetTimeSpanTillStartTimesInRange(MmDateTime start, MmDateTime end);
    }
}
