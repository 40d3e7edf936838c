/*
 * Runs a personal boss fight at a chosen difficulty over the player's unfinished raid-boss
 * battles. The active-battle list is filtered again from the remote model on every access. Battle
 * configs, monster lookups and damage reports all use that same order, so battle index i refers to
 * the i-th incomplete battle. Finishing and quitting send the same finish request, and quitting
 * without a battle runner reports empty damages instead of fight results.
 */
using System;
using System.Collections.Generic;
using Assets.scripts.mastermind.hol.util;
using mastermind.gamedata.models.common;
using mastermind.hol.battlesim;
using mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.config;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.gamedata.models.notifications;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.gamedata.models.raidboss;
using mastermind.hol.gamedata.net;
using mastermind.hol.main;
using Assets.scripts.mastermind.hol.net;
using System.Linq;
using Assets.scripts.mastermind.hol.battle.model;
using strange.extensions.context.impl;

namespace Assets.scripts.mastermind.hol.battle.gamemodes
{
    public class PersonalBossGameMode : GameMode, IGameMode
    {
        /// <summary>
        /// Sent with the start request and used to build the battle configs.
        /// </summary>
        private int _staticDifficultyId;

        public PersonalBossGameMode(IStaticDungeon staticDungeon, int staticDifficultyId)
        {
            _staticDungeon = staticDungeon;
            _staticDifficultyId = staticDifficultyId;
        }

        public override IStaticDungeon StaticDungeon
        {
            get { return _staticDungeon; }
        }

        private List<PlayerRaidBossBattle> ActiveBattles
        {
            // Returns the battles whose IsComplete() is false, in stored order. A new list is
            // built on each read, so a battle completing between calls shifts the indices.
            get{ return RemoteDataModel.Instance.PlayerRaidBossDungeon.Battles.FindAll(x=>!x.IsComplete()); }
        }

        public override List<IBattleConfig> CreateBattleConfigs()
        {
            List<PlayerRaidBossBattle> activeBattles = ActiveBattles;
            // Only a prefix of the active battles is preloaded. With a cap of 3 and 5 active
            // battles the first 3 are used; with 2 active battles both are used. Math.Min keeps
            // GetRange inside the list.
            int maxPreloadBattleCount = StaticGameProp.RaidbossMaxPreloadBattleCount;
            return BattleConfig.CreateFromPersonalBoss(
                RemoteDataModel.Instance.PlayerRaidBossDungeon, 
                activeBattles.GetRange(0, Math.Min(maxPreloadBattleCount, activeBattles.Count)), 
                _staticDifficultyId
            );
        }

        public override void EnterDungeon(ServerCommandCallback callback)
        {
            new DungeonStartPersonalRaidServerCommand(callback, StaticDungeon.Id, _staticDifficultyId).StartRequest();
        }

        public override JSONServerCommand QuitDungeon(ServerCommandCallback callback, QuitDungeonParams quitDungeonParams)
        {
            // When the quit carries no BattleRunner, the request reports empty damage entries for
            // the active battles rather than damage taken from a fight.
            DungeonFinishPersonalRaidServerCommand cmd = new DungeonFinishPersonalRaidServerCommand(
                callback,
                StaticDungeon.Id, 
                RemoteDataModel.Instance.PlayerRaidBossDungeon.TimeEntered, 
                quitDungeonParams.BattleRunner != null ? 
                    RaidBossGameMode.GetBattleDamages(quitDungeonParams.BattleRunner, ActiveBattles.Cast<BossBattleBase>()) : 
                    RaidBossGameMode.GetEmptyBattleDamages(ActiveBattles.Cast<BossBattleBase>()),
                quitDungeonParams.HeroesControlled);
            cmd.StartRequest();
            return cmd;

        }

        public override JSONServerCommand FinishDungeon(ServerCommandCallback callback, BattleRunner battleRunner, bool playerWon, string clientVersion)
        {
            DungeonFinishPersonalRaidServerCommand cmd = new DungeonFinishPersonalRaidServerCommand(
                callback,
                StaticDungeon.Id, 
                RemoteDataModel.Instance.PlayerRaidBossDungeon.TimeEntered, 
                RaidBossGameMode.GetBattleDamages(battleRunner, ActiveBattles.Cast<BossBattleBase>()),
                battleRunner.GetHeroesControlled());
            cmd.StartRequest();
            return cmd;
        }

        public override PlayerBattleMonster GetPlayerBattleMonsterById(int battleIndex, int uniqueId)
        {
            // battleIndex must fall within the current active list, which matches the order the
            // configs were built in.
            return ActiveBattles[battleIndex].Monsters.Find(x=>x.UniqueId == uniqueId);
        }

        public override string GetBattleLabel(BattleRunner battleRunner)
        {
            // Always returns just the localized display name, without the position suffix the base
            // label adds for multi-battle runs.
            return LocalizationModel.Instance.Get(battleRunner.CurrentBattleConfig.DisplayName);
        }

        public override string GetBattleStartHeader(BattleRunner battleRunner)
        {
            return string.Empty;
        }

        public override void DungeonCompleteLoadFrontend()
        {
            SignalContext sc = Context.firstContext as SignalContext;
            
            if(sc != null)
            {
                LoadWorldMapPersonalbossSignal signal = sc.injectionBinder.GetInstance<LoadWorldMapPersonalbossSignal>();
                signal.Dispatch(new LoadWorldMapSignalParams());
            }
        }

        public override bool ShowDamageView
        {
            // The damage view is shown whenever a static dungeon is set.
            get { return StaticDungeon != null; }
        }
    }
}
