/*
 * Sets up the fight scene's bindings on top of the shared content context.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.fight.commands;
using Assets.scripts.mastermind.hol.fight.view;
using mastermind.hol.common;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.fight
{
    public class FightContext : ContentContext
    {
        public FightContext(MonoBehaviour contextView) : base(contextView)
        {
        }
        
        protected override void mapBindings()
        {
            // The base bindings are mapped first, and these two are added to them.
            base.mapBindings();
            mediationBinder.Bind<FightMultiplayerView>().To<FightMultiplayerMediator>();

            // The start signal runs FightStartupCommand, whose Execute is empty.
            commandBinder.Bind<StartSignal>().To<FightStartupCommand>();
        }
    }
}
