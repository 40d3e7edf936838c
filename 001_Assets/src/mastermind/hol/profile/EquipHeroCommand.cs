/*
 * Equips one piece of equipment on the player's hero of the matching class through the server. It
 * then refreshes that hero in the town and announces the success with the hero's static id.
 * Execute resolves the hero and stores its unique id in a field, so the asynchronous callback
 * finds the same hero again. Retain and Release bracket the request.
 */
using mastermind.core.util;
using mastermind.gamedata.models.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.net;
using mastermind.hol.main;
using mastermind.hol.net;
using System.Linq;
using strange.extensions.command.impl;
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.equipment;

namespace mastermind.hol.profile
{
    public class EquipHeroCommand : Command
    {
        private int heroId;
        
        [Inject]
        public PlayerEquipment PlayerEquipment { get; set; }

        [Inject]
        public IRemoteDataModel RemoteDataModel { get; set; }

        [Inject]
        public EquipSuccessSignal EquipSuccessSignal { get; set; }

        [Inject]
        public TownRefreshHeroSignal TownRefreshHeroSignal { get; set; }
        
        public override void Execute()
        {
            Retain();
            // First throws InvalidOperationException when no hero's class matches the equipment's
            // hero class, so the request is never sent.
            heroId = RemoteDataModel.PlayerHeroList.Heroes.First(hero => hero.StaticHero == PlayerEquipment.StaticEquipment.HeroClass).UniqueId;
            int equipmentId = PlayerEquipment.UniqueId;

            new EquipHeroServerCommand(OnEquipComplete, heroId, equipmentId).StartRequest();
        }

        private void OnEquipComplete(bool success, List<IRemoteModel> serverResultObjects, FlashInfo flashInfo)
        {
            if (success)
            {
                // The hero is fetched again after the reply so that the refresh and the power
                // shown come from the data model as it stands after the request.
                var playerHero = RemoteDataModel.PlayerHeroList.Heroes.First(hero => hero.UniqueId == heroId);
                TownRefreshHeroSignal.Dispatch(playerHero);
                EquipSuccessSignal.Dispatch(playerHero.StaticId);
            }
            else
            {
                // A failed request only logs; no signal is dispatched.
                Logger.Error("EquipHeroServerCommand failed!");
            }
            Release();
        }

    }
}
