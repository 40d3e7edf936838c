/*
 * Read-only contract for one tutorial step: the named game object it targets, with an offset and
 * radius, and whether input is blocked. It also gives the text and its box anchor, the arrow
 * direction and offsets, and the prerequisite type, id and conditions that gate the step. Flags
 * such as SkipIfComplete, OncePerSession and IsLastStep follow, with a completion delay and the
 * reset step and reset chain.
 */
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.tutorial
{
    /// <summary>
    /// A row of the tutorial table.
    /// </summary>
    public interface IStaticTutorial : IStaticModel
    {
        int Type { get; }
        string TargetGameobjectName { get; }
        MMVector3 TargetOffset { get; }
        float Radius { get; }
        bool BlockInput { get; }
        string Text { get; }
        MMVector3 TextOffset { get; }
        TutorialTextBoxAnchor TextBoxAnchor { get; }
        TutorialArrowDirection ArrowDirection { get; }
        MMVector3 ArrowOffset { get; }
        TutorialPrereqType PrereqType { get; }
        int PrereqId { get; }
        StaticTutorialPrereqConditions PrereqConditions { get; }
        bool SkipIfComplete { get; }
        bool OncePerSession { get; }
        float CompletionDelaySeconds { get; }
        bool IsLastStep { get; }
        int ResetStep { get; }
        List<int> ResetStepChain { get; }
    }
}
