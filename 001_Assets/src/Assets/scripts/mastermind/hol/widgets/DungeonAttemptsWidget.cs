/*
 * Dungeon attempts widget: the count is the attempts left in the current recurrence and the total
 * is the dungeon's maximum, so 5 allowed with 2 used shows "3/5". Without cooldown info all
 * attempts count as left, and without a dungeon both numbers are 0.
 */
using mastermind.hol.gamedata.models.dungeon;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.widgets
{
    public abstract class DungeonAttemptsWidget : AbstractPlayerProgressWidget
    {
        public abstract IStaticDungeon Dungeon { get; }

        public abstract DungeonCooldownInfo DungeonCooldownInfo { get; }

        protected override long GetResourceCount()
        {
            if (Dungeon != null)
            {
                var info = DungeonCooldownInfo;
                return info != null
                    ? Dungeon.MaxNumAttemptsPerRecurrence - info.GetCurrentRecurrenceNumAttempted()
                    : Dungeon.MaxNumAttemptsPerRecurrence;
            }

            return 0;
        }

        protected override long GetResourceTotal()
        {
            if (Dungeon != null)
            {
                return Dungeon.MaxNumAttemptsPerRecurrence;
            }

            return 0;
        }
    }
}
