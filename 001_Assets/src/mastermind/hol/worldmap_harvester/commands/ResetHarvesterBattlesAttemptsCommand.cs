/*
 * Asks the server to reset battle attempts for the injected dungeon group id. When the reply
 * arrives, it dispatches the success signal on success or logs an error on failure. In both cases
 * it then dismisses the add-attempts popup.
 */
using Assets.scripts.mastermind.hol.common;
using mastermind.core.util;
using mastermind.gamedata.models.common;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.net;
using mastermind.hol.main;
using mastermind.hol.net;
using mastermind.hol.popups;
using strange.extensions.command.impl;
using System.Collections.Generic;

namespace mastermind.hol.worldmap_harvester.commands
{
    public class ResetHarvesterBattlesAttemptsCommand : Command
    {
        [Inject]
        public int DungeonGroupId { get; set; }

        [Inject]
        public ResetHarvesterBattlesAttemptsSuccess ResetHarvesterBattlesAttemptsSuccess { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        public override void Execute()
        {
            // Retain keeps the StrangeIoC command alive after Execute returns, because the server
            // reply comes later; the callback must call Release or the command is never finished.
            Retain();

            new PlayerResetBattleAttemptsServerCommand(OnHarvestersBuyRefreshComplete, DungeonGroupId).StartRequest();
        }

        private void OnHarvestersBuyRefreshComplete(bool success, List<IRemoteModel> serverResultObjects, FlashInfo flashInfo)
        {
            if (success)
            {
                ResetHarvesterBattlesAttemptsSuccess.Dispatch();
            }
            else
            {
                Logger.Error("Reset Harvester Battles Attempts failed!");
            }

            // The popup is dismissed whether or not the reset worked, so a failure only leaves an
            // error in the log.
            PopupManager.DismissPopup<AddDungeonAttemptsPopupView>();
            Release();
        }
    }
}
