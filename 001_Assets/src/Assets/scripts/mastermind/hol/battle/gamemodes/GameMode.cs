/*
 * Shared base for battle game modes. Each subclass supplies the dungeon and the server calls for
 * entering, finishing and quitting, while this class gives defaults for sounds, loot, opponent and
 * auto battle, and builds battle labels from a BattleRunner. GetBattleLabel calls the overridable
 * GetBattleTitle and adds a position suffix only when the run holds several battles.
 * ContinueDungeon and CanContinueBattle go together, so a mode that turns one on must override the
 * other.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.config;
using mastermind.hol.gamedata.net;
using mastermind.hol.gamedata.models.net;
using mastermind.hol.gamedata.models.raidboss;
using Assets.scripts.mastermind.hol.net;
using Assets.scripts.mastermind.hol.battle.model;
using mastermind.hol.battlesim;
using mastermind.hol.util;
using mastermind.gamedata.models.harvester;


namespace Assets.scripts.mastermind.hol.battle.gamemodes
{
    public abstract class GameMode : IGameMode
    {
        /// <summary>
        /// The shown subclasses fill this either in their constructor (dungeon modes) or lazily
        /// from the stored PvP battle (PvP modes); it is read back through StaticDungeon.
        /// </summary>
        protected IStaticDungeon _staticDungeon;

        public abstract List<IBattleConfig> CreateBattleConfigs();

        public abstract JSONServerCommand FinishDungeon(ServerCommandCallback callback, BattleRunner battleRunner, bool playerWon, string clientVersion);

        public abstract void DungeonCompleteLoadFrontend();

        public abstract void EnterDungeon(ServerCommandCallback callback);

        public abstract JSONServerCommand QuitDungeon(ServerCommandCallback callback, QuitDungeonParams quitDungeonParams);

        public abstract IStaticDungeon StaticDungeon { get; }

        #region Template methods

        /// <summary>
        /// True when the dungeon always shows auto battle; otherwise true only when the player's
        /// completed dungeon ids include this dungeon's id. False when there is no static dungeon
        /// or the player's dungeon list is not loaded.
        /// </summary>
        public virtual bool CanAutoBattle
        {
            get
            {
                if(StaticDungeon != null)
                {
                    if(StaticDungeon.AlwaysShowAutoBattle)
                    {
                        return true;
                    }
                    else
                    {
                        if(RemoteDataModel.Instance.PlayerDungeonList != null)
                        {
                            return RemoteDataModel.Instance.PlayerDungeonList.GetCompletedDungeonStaticIds().Contains(StaticDungeon.Id);
                        }
                    }
                }

                return false;
            }
        }

        public virtual bool CanContinueBattle
        {
            get{ return false; }
        }

        public virtual int LootMultiplier
        {
            get{ return 1; }
        }

        public virtual int LoseSfxId
        {
            get{ return StaticGameProp.PveLoseSfx; }
        }

        public virtual string OpponentPlayerId
        {
            get{ return null; }
        }

        public virtual string OpponentPlayerName
        {
            get{ return null; }
        }

        /// <summary>
        /// The harvester being raided; only harvester fights have one.
        /// </summary>
        public virtual PlayerHarvesterBattleListItem OpponentPlayer
        {
            get{ return null; }
        }

        public virtual bool ShowDamageView
        {
            get{ return false; }
        }

        public virtual int WinSfxId
        {
            get{ return StaticGameProp.PveWinSfx; }
        }

        public virtual string GetBattleLabel(BattleRunner battleRunner)
        {
            string battleTitle = GetBattleTitle(battleRunner);

            // CurrentBattleIndex is zero-based, so with three battles and index 1 the label reads
            // "Title - 2 / 3"; a single battle shows only the title.
            if(battleRunner.NumBattles > 1)
            {
                return string.Format("{0} - {1} / {2}", battleTitle, battleRunner.CurrentBattleIndex + 1, battleRunner.NumBattles);
            }
            else
            {
                return battleTitle;
            }
        }

        public virtual string GetBattleTitle(BattleRunner battleRunner)
        {
            return LocalizationModel.Instance.Get(battleRunner.CurrentBattleConfig.DisplayName);
        }

        public virtual string GetBattleStartHeader(BattleRunner battleRunner)
        {
            string header = string.Empty;

            // Single-battle runs get an empty header; otherwise the localized BATTLE_INFO format
            // receives the one-based battle number and the total.
            if(battleRunner.NumBattles > 1)
            {
                header += string.Format(LocalizationModel.Instance.Get("BATTLE_INFO"), battleRunner.CurrentBattleIndex + 1, battleRunner.NumBattles);
            }
            return header;
        }

        public virtual void ContinueDungeon(ServerCommandCallback callback, BattleRunner battleRunner)
        {
            // This is the default for modes whose CanContinueBattle stays false, and calling it on
            // such a mode throws NotSupportedException.
            throw new NotSupportedException();
        }

        /// <summary>
        /// The default lookup finds nothing; modes that keep per-battle monster lists override it.
        /// </summary>
        public virtual PlayerBattleMonster GetPlayerBattleMonsterById(int battleIndex, int uniqueId)
        {
            return null;
        }

        #endregion
    }
}
