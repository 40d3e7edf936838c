/*
 * Game mode for harvester PvP fights, entered either from a harvester match or from a revenge
 * entry. On entry it sends exactly one id, preferring the harvester id, and it looks up the
 * opponent in the matching list the same way. Finish and quit requests carry the base empty
 * parameter dictionary. Afterwards it returns to the harvester world-map view.
 */
using Assets.scripts.mastermind.hol.battle.gamemodes;
using mastermind.gamedata.models.common;
using mastermind.gamedata.models.harvester;
using mastermind.hol.gamedata.models;
using mastermind.hol.common;
using mastermind.hol.main;
using strange.extensions.context.impl;
using System;
using System.Collections.Generic;

namespace Assets.scripts.mastermind.hol.battle.model
{
    public class HarvesterGameMode : PvpBattleGameMode
    {
        public const string PARAM_HARVESTER_ID = "harvester_unique_id";
        public const string PARAM_REVENGE_ID = "revenge_unique_id";

        /// <summary>
        /// Only positive values count as set, and either one may be 0.
        /// </summary>
        private int _harvesterUniqueId;
        private int _revengeUniqueId;

        public HarvesterGameMode(int harvesterUniqueId, int revengeUniqueId) : base(SourceType.PVP_HARVESTER) 
        {
            _harvesterUniqueId = harvesterUniqueId;
            _revengeUniqueId = revengeUniqueId;
        }

        protected override Dictionary<string, Object> GetEnterDungeonBattleParams()
        {
            // Example: harvester 12 with revenge 7 sends only harvester 12, and harvester 0 with
            // revenge 7 sends revenge 7. When both are 0 or below, this throws while EnterDungeon
            // builds its command, before any request starts.
            if(_harvesterUniqueId > 0)
            {
                return new Dictionary<string, object>{{PARAM_HARVESTER_ID, _harvesterUniqueId}};
            }
            else if(_revengeUniqueId > 0)
            {
                return new Dictionary<string, object>{{PARAM_REVENGE_ID, _revengeUniqueId}};
            }
            else 
            {
                throw new Exception("Harvester and Revenge Unique id's are 0");
            }
        }

        /// <summary>
        /// The raided harvester from the player's match list, looked up by the id this fight was
        /// entered with (the harvester id first, as when entering); null when the list lacks it.
        /// </summary>
        public override PlayerHarvesterBattleListItem OpponentPlayer
        {
            get
            {
                PlayerHarvesterPvpMatchList matchList = RemoteDataModel.Instance.PlayerHarvesterPvpMatchList;
                if (matchList == null)
                {
                    return null;
                }
                if (_harvesterUniqueId > 0)
                {
                    return matchList.HarvesterBattleList != null ? matchList.HarvesterBattleList.Find(x => x.UniqueId == _harvesterUniqueId) : null;
                }
                return matchList.RevengeBattleList != null ? matchList.RevengeBattleList.Find(x => x.UniqueId == _revengeUniqueId) : null;
            }
        }

        public override void DungeonCompleteLoadFrontend()
        {
            // Without a SignalContext nothing is dispatched; the params carry no dungeon or
            // castle.
            SignalContext sc = Context.firstContext as SignalContext;

            if(sc != null)
            {
                LoadWorldMapHarvesterSignal signal = sc.injectionBinder.GetInstance<LoadWorldMapHarvesterSignal>();
                signal.Dispatch(new LoadWorldMapSignalParams());
            }
        }
    }
}
