/*
 * Adds nothing to its base class, and the container mediator injects this exact type.
 */
using Assets.scripts.mastermind.hol.worldmap.common;
using mastermind.core.util;
using Assets.scripts.mastermind.hol.worldmap_raidboss.common;
using Assets.scripts.mastermind.hol.worldmap_raidboss.models;

namespace Assets.scripts.mastermind.hol.worldmap_raidboss.views
{
    public class WorldmapRaidbossNodeContainerView : WorldmapBossNodeContainerViewBase
    {
    }
}
