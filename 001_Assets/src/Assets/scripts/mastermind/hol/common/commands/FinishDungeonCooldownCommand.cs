/*
 * Asks the server to end the cooldown of the dungeon group named by the injected DungeonGroupId.
 * Retain keeps the command alive across the asynchronous request, and the callback calls Release
 * after either outcome. Only a successful reply dispatches the success signal; a failure just
 * logs.
 */
using Assets.scripts.mastermind.hol.net;
using mastermind.core.util;
using strange.extensions.command.impl;
using Assets.scripts.mastermind.hol.worldmap.common;
using mastermind.hol.gamedata.net;
using mastermind.hol.gamedata.models.common;
using System.Collections.Generic;
using mastermind.gamedata.models.common;

namespace Assets.scripts.mastermind.hol.common.commands
{
    public class FinishDungeonCooldownCommand : Command
    {
        [Inject]
        public int DungeonGroupId { get; set; }

        [Inject]
        public FinishDungeonCooldownSuccessSignal FinishDungeonCooldownSuccessSignal { get; set; }

        public override void Execute()
        {
            Retain();
            new FinishDungeonCooldownServerCommand(OnFinishDungeonCooldownComplete, DungeonGroupId)
                .StartRequest();
        }

        private void OnFinishDungeonCooldownComplete(bool success, List<IRemoteModel> serverResultObjects, FlashInfo flashInfo)
        {
            if (success)
            {
                FinishDungeonCooldownSuccessSignal.Dispatch();
            }
            else
            {
                Logger.Error("Finish Dungeon Cooldown failed!");
            }

            Release();
        }
    }
}
