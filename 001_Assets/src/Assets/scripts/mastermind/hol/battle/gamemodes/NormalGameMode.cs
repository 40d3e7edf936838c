/*
 * Runs a regular PvE dungeon that may span several battles. Battle configs, monsters and the loot
 * multiplier come from the player's matching dungeon record, and each server step (enter,
 * continue, finish, quit) starts one request whose result goes to the caller's callback. At
 * construction it snapshots how many dungeons the player has completed. When the run ends it
 * compares that snapshot with the current count to decide whether to flag available normal
 * dungeons the player has no record of yet and show one on the world map.
 */
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.config;
using mastermind.hol.gamedata.net;
using mastermind.hol.net;
using mastermind.hol.gamedata.models.common;
using Assets.scripts.mastermind.hol.net;
using mastermind.hol.main;
using mastermind.hol.common;
using strange.extensions.context.impl;
using UnityEngine;
using System.Collections.Generic;
using Assets.scripts.mastermind.hol.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.gamedata.models.notifications;
using mastermind.hol.battlesim;
using Assets.scripts.mastermind.hol.battle.model;

namespace Assets.scripts.mastermind.hol.battle.gamemodes
{
    public class NormalGameMode : GameMode
    {
        /// <summary>
        /// Sent only with the enter request; the LootMultiplier property reads the player's dungeon
        /// record instead.
        /// </summary>
        private readonly int _lootMultiplier;
        /// <summary>
        /// Holds the completed-dungeon count at construction, which DungeonCompleteLoadFrontend
        /// later compares against.
        /// </summary>
        private readonly int _completedDungeonCount;
        private readonly Vector3 _cameraSnapToPosition;

        public NormalGameMode(IStaticDungeon staticDungeon, int lootMultiplier, Vector3 cameraPosition = new Vector3()) 
        {
            _staticDungeon = staticDungeon;
            _lootMultiplier = lootMultiplier;
            // PlayerDungeonList must be loaded before construction, because its completed count is
            // read immediately.
            _completedDungeonCount = RemoteDataModel.Instance.PlayerDungeonList.GetCompletedDungeonStaticIds().Count;
            _cameraSnapToPosition = cameraPosition;
        }

        public override IStaticDungeon StaticDungeon
        {
            get{ return _staticDungeon; }
        }

        /// <summary>
        /// Each access searches linearly for the player's record whose StaticId equals this
        /// dungeon's id and returns null when none matches. The members below dereference the
        /// result, so they require a matching record.
        /// </summary>
        private PlayerDungeon PlayerDungeon
        {
            get{ return RemoteDataModel.Instance.PlayerDungeonList.Dungeons.Find(delegate(PlayerDungeon x){return x.StaticId == StaticDungeon.Id;});}
        }

        #region Template methods

        public override bool CanContinueBattle
        {
            get{ return true; }
        }

        public override int LootMultiplier
        {
            get{ return PlayerDungeon.LootMultiplier; }
        }

        public override List<IBattleConfig> CreateBattleConfigs()
        {
            return BattleConfig.CreateFromPlayerDungeon(PlayerDungeon);
        }

        public override PlayerBattleMonster GetPlayerBattleMonsterById(int battleIndex, int uniqueId)
        {
            // battleIndex indexes the record's Battles list directly and must be in range; the
            // method returns null when no monster has the given UniqueId.
            return PlayerDungeon.Battles[battleIndex].Monsters.Find(delegate(PlayerBattleMonster x){ return x.UniqueId == uniqueId; });
        }

        public override string GetBattleTitle(BattleRunner battleRunner)
        {
            // The localized display name is used as a format string, with the map display name as
            // its first format argument.
            return string.Format(LocalizationModel.Instance.Get(battleRunner.CurrentBattleConfig.DisplayName), battleRunner.CurrentBattleConfig.MapDisplayName);
        }

        public override void EnterDungeon(ServerCommandCallback callback)
        {
            ProfilingUtil.StartServer(ProfilingMetric.DungeonLoad, string.Format("Enter dungeon server start {0}, {1}", StaticDungeon.Id, _lootMultiplier));

            // The wrapper records the profiling completion mark, then forwards success, results
            // and flash info unchanged.
            DungeonEnterServerCommand DungeonEnter = new DungeonEnterServerCommand((success, serverResultObjects, flashInfo)=>{
                ProfilingUtil.MarkServer(ProfilingMetric.DungeonLoad, string.Format("Enter dungeon server complete {0}, {1}, success: {2}", StaticDungeon.Id, _lootMultiplier, success));
                callback(success, serverResultObjects, flashInfo);    
            } , StaticDungeon.Id, _lootMultiplier);

            DungeonEnter.StartRequest();
        }

        public override JSONServerCommand QuitDungeon(ServerCommandCallback callback, QuitDungeonParams quitDungeonParams)
        {
            DungeonQuitServerCommand cmd = new DungeonQuitServerCommand(callback, StaticDungeon.Id, quitDungeonParams);
            cmd.StartRequest();
            return cmd;
        }

        public override JSONServerCommand FinishDungeon(ServerCommandCallback callback, BattleRunner battleRunner, bool playerWon, string clientVersion)
        {
            // The outcome sent comes from battleRunner.GetDungeonResult(); the playerWon flag is
            // not passed on.
            DungeonFinishServerCommand cmd = new DungeonFinishServerCommand(callback, PlayerDungeon.UniqueId, battleRunner.GetHeroesControlled(), clientVersion, battleRunner.GetDungeonResult(), battleRunner.TimeEntered);
            cmd.StartRequest();
            return cmd;
        }

        public override void ContinueDungeon(ServerCommandCallback callback, BattleRunner battleRunner)
        {
            // Sends CurrentBattleIndex + 1, so after the first battle (index 0) the request
            // carries 1.
            DungeonContinueServerCommand DungeonContinue = new DungeonContinueServerCommand(callback, PlayerDungeon.UniqueId, battleRunner.GetHeroesControlled(), battleRunner.CurrentBattleIndex + 1);
            DungeonContinue.StartRequest();
        }

        public override void DungeonCompleteLoadFrontend()
        {
            IStaticDungeon dungeonToShow = StaticDungeon;
            if(StaticDungeon.Type == DungeonType.NORMAL)
            {
                int numCompleteDungeons = RemoteDataModel.Instance.PlayerDungeonList.GetCompletedDungeonStaticIds().Count;
                // Example: the mode was built when 4 dungeons were complete and 5 are now
                // complete, so the scan runs. If the count is unchanged, no dungeon is flagged and
                // the current dungeon is shown.
                bool hasCompletedMoreDungeons = _completedDungeonCount != numCompleteDungeons;
                if(hasCompletedMoreDungeons)
                {
                    foreach(IStaticDungeon availableDungeon in global::mastermind.hol.gamedata.models.dungeon.StaticDungeon.GetAvailbleNormalDungeons())
                    {
                        IStaticDungeon dungeon = availableDungeon;
                        // Each available normal dungeon without a player record is marked new, and
                        // the last one found in enumeration order becomes the dungeon to show. For
                        // example, if B and C both lack records, both are marked and C is shown.
                        if(RemoteDataModel.Instance.PlayerDungeonList.Dungeons.Find(delegate(PlayerDungeon x) { 
                                return x.StaticId == dungeon.Id; 
                        }) == null)
                        {
                            InAppNotificationManager.FightNewPveDungeons.MarkAsNew(dungeon.Id);
                            dungeonToShow = dungeon;
                        }
                    }
                }
            }

            // Without a SignalContext no navigation happens. The camera snap position is the zero
            // vector when the constructor got no position.
            SignalContext sc = Context.firstContext as SignalContext;
            
            if(sc != null)
            {
                DeepLinkDungeonSignal signal = sc.injectionBinder.GetInstance<DeepLinkDungeonSignal>();
                signal.Dispatch(new LoadWorldMapSignalParams { StaticDungeon = dungeonToShow, CameraSnapToPosition = _cameraSnapToPosition });
            }
        }
            

        #endregion
    }
}
