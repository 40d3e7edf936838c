/*
 * Holds the list of static tutorial definitions as one settable property.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.tutorial;

namespace Assets.scripts.mastermind.hol.tutorial
{
    public class TutorialData
    {
        public List<StaticTutorial> Tutorial { get; set; }
    }
}
