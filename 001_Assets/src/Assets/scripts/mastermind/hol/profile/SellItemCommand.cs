/*
 * Sells a quantity of one item through the server and, on a successful reply, dispatches the
 * matching player item from the data model. The command holds itself alive across the asynchronous
 * request.
 */
using Assets.scripts.mastermind.hol.net;
using mastermind.gamedata.models.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.net;
using mastermind.hol.main;
using strange.extensions.command.impl;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.profile
{
    public class SellItemCommand : Command
    {

        [Inject]
        public SellItemSignalArgs SellItemSignalArgs { get; set; }

        [Inject]
        public SellItemSucessSignal SellItemSucessSignal { get; set; }

        [Inject]
        public IRemoteDataModel RemoteDataModel { get; set; }

        public override void Execute()
        {
            // Retain keeps the command alive until the server callback runs; Release in the
            // callback ends it whether or not the sale succeeded.
            Retain();

            new SellItemServerCommand(OnSellComplete, SellItemSignalArgs.StaticId, SellItemSignalArgs.Quantity).StartRequest();
        }

        private void OnSellComplete(bool success, List<IRemoteModel> serverResultObjects, FlashInfo flashInfo)
        {
            if (success)
            {
                // The item is looked up after the server reply; FirstOrDefault yields null when no
                // item has that static id, and that null is dispatched as is.
                var playerItemToSell = RemoteDataModel.PlayerItemList.Items.FirstOrDefault(x => x.StaticId == SellItemSignalArgs.StaticId);
                SellItemSucessSignal.Dispatch(playerItemToSell);
            }

            Release();
        }
    }
}
