/*
 * Starts the fight scene's dependency injection context when this object starts.
 */
using strange.extensions.context.impl;

namespace Assets.scripts.mastermind.hol.fight
{
    public class FightBootstrap : ContextView
    {
        /// <summary>
        /// The new modifier hides the base Start; this one only builds the FightContext with this
        /// view.
        /// </summary>
        protected new void Start ()
        {
            context = new FightContext(this);
        }
    }
}
