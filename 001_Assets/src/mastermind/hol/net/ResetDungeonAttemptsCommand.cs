/*
 * Asks the server to reset attempts for the injected dungeon group. Retain keeps the command alive
 * until the asynchronous reply arrives, and Release ends it. On success it dispatches
 * ResetDungeonAttemptsSuccessSignal, and on failure it only logs. Either way it then dismisses the
 * add-attempts popup.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;
using mastermind.hol.main;
using mastermind.hol.gamedata.models.common;
using Assets.scripts.mastermind.hol.common;
using mastermind.hol.popups;
using mastermind.hol.gamedata.net;
using mastermind.gamedata.models.common;
using mastermind.core.util;
using mastermind.hol.net;

namespace mastermind.hol.net
{
    public class ResetDungeonAttemptsCommand : Command
    {
        [Inject]
        public int DungeonGroupId { get; set; }

        [Inject]
        public ResetDungeonAttemptsSuccessSignal ResetDungeonAttemptsSuccessSignal { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        public override void Execute ()
        {
            Retain ();

            new ResetDungeonAttemptsServerCommand (ResetAttemptsComplete, DungeonGroupId).StartRequest ();
        }

        void ResetAttemptsComplete (bool success, List<IRemoteModel> serverResultObjects, FlashInfo flashInfo)
        {
            if (success)
            {
                ResetDungeonAttemptsSuccessSignal.Dispatch ();
            }
            else
            {
                Logger.Error ("Reset Dungeon Attempts failed!");
            }

            // Runs whatever the result, so the popup is closed after every reply.
            PopupManager.DismissPopup<AddDungeonAttemptsPopupView> ();

            // Must stay last and be reached on every path, or the command stays retained.
            Release ();
        }
    }
}
