/*
 * Declares a strange View subclass that adds no members or behavior.
 */
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.worldmap_personalboss.views
{
    public class WorldmapPersonalbossNodeView : View
    {
    }
}
