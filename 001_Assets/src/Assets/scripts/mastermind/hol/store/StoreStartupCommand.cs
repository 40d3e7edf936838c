/*
 * At store startup, casts the start parameters to LoadStoreSignalParams. When they name a static
 * item, it dispatches the jump signal so the store scrolls to that item. A start parameter of
 * another type makes the cast throw.
 */
using mastermind.hol.common;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.main;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;

namespace Assets.scripts.mastermind.hol.store
{
    public class StoreStartupCommand : Command
    {
        [Inject]
        public StoreJumpToItemSignal StoreJumpToItemSignal { get; set; }

        [Inject]
        public StartSignalParams StartSignalParams { get; set; }

        public override void Execute()
        {
            var loadStoreParams = (LoadStoreSignalParams) StartSignalParams;

            if(loadStoreParams.StaticItem != null)
            {
                StoreJumpToItemSignal.Dispatch(loadStoreParams.StaticItem);
            }
        }
    }
}
