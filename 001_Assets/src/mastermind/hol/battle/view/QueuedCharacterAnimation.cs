/*
 * One entry in AnimationManager's queue: clip, priority, id for StopAnimation, per-frame speed
 * source, queue-clearing flag, completion callback and last recorded time used to resume.
 */
namespace mastermind.hol.battle.view
{
    using mastermind.hol.gamedata.models.animation;
    using System;

    internal class QueuedCharacterAnimation
    {
        public ICharacterAnimation Animation { get; set; }

        public Action CompleteCallback { get; set; }

        public uint Id { get; set; }

        public float NormalizedTime { get; set; }

        public int Priority { get; set; }

        public Func<float> Speed { get; set; }

        public bool StopQueue { get; set; }
    }
}
