/*
 * GetKohCastlesSignal carries a callback. The command starts a GetActiveKohServerCommand request
 * and calls that callback when the request completes.
 */
using mastermind.hol.gamedata.models.common;
using Assets.scripts.mastermind.hol.net;
using System;
using mastermind.hol.gamedata.net;
using mastermind.gamedata.models.common;

namespace Assets.scripts.mastermind.hol.worldmap_castle.commands
{
    public class GetKohCastlesSignal : strange.extensions.signal.impl.Signal<System.Action>
    {
    }

    public class GetKohCastlesCommand : strange.extensions.command.impl.Command
    {
        [Inject] public System.Action CastleCallback { get; set; }

        public override void Execute()
        {
            new GetActiveKohServerCommand((success, objects, info) =>
                {
                    // The callback runs whatever the success flag, objects or info are, so callers
                    // cannot tell a failed request from one that succeeded.
                    CastleCallback();
                }
            ).StartRequest();
        }
    }
}
