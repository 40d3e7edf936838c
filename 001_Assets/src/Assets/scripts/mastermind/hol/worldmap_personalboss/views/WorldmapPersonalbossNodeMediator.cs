/*
 * Declares a class with no members or behavior.
 */
namespace Assets.scripts.mastermind.hol.worldmap_personalboss.views
{
    class WorldmapPersonalbossNodeMediator
    {
    }
}
