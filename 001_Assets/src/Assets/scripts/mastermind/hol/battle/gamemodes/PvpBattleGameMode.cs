/*
 * Shared flow for the PvP fight types. A source type given by the subclass tags every enter,
 * finish and quit request. Subclasses shape the run by overriding the time limit, the affix lists
 * and the extra parameter dictionaries sent on enter and finish. The player's PvP battle record is
 * read from the remote model and kept, and the static dungeon is resolved from that record's
 * dungeon id on first need. Finishing and quitting send the same finish request, with playerWon
 * false when quitting.
 */
using System.Collections.Generic;
using mastermind.gamedata.models.common;
using mastermind.hol.battlesim;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.config;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.gamedata.models.pvp;
using mastermind.hol.gamedata.net;
using mastermind.hol.util;
using mastermind.hol.gamedata.models.dungeon;
using Assets.scripts.mastermind.hol.net;
using Assets.scripts.mastermind.hol.util;
using Assets.scripts.mastermind.hol.battle.model;

namespace Assets.scripts.mastermind.hol.battle.gamemodes
{
    public abstract class PvpBattleGameMode : GameMode
    {
        /// <summary>
        /// Passed unchanged to every enter, finish and quit request.
        /// </summary>
        private SourceType _sourceType;
        /// <summary>
        /// Once read as non-null this is cached, so later changes to the remote model's PvP battle
        /// do not reach this instance.
        /// </summary>
        private PlayerPvpBattle _playerPvpBattle;

        public PvpBattleGameMode(SourceType sourceType)
        {
            _sourceType = sourceType;
        }

        public override IStaticDungeon StaticDungeon
        {
            get
            {
                // A lookup runs only while no dungeon is cached and a PvP battle exists; the first
                // non-null result is kept for later reads.
                if (_staticDungeon == null && PvpBattle != null) 
                {
                    _staticDungeon = StaticDataModel.Instance.Get<IStaticDungeon>(PvpBattle.DungeonId);
                }
                return _staticDungeon;
            }
        }

        #region Template Methods

        public override int LoseSfxId
        {
            get { return StaticGameProp.PvpLoseSfx; }
        }

        public override int WinSfxId
        {
            get { return StaticGameProp.PvpWinSfx; }
        }

        public override string OpponentPlayerId
        {
            // Both opponent properties dereference PvpBattle, so a PvP battle record must exist in
            // the remote model.
            get{ return PvpBattle.MatchPlayerId;}
        }

        public override string OpponentPlayerName
        {
            get{ return PvpBattle.DisplayMatchPlayerName;}
        }

        public override List<IBattleConfig> CreateBattleConfigs()
        {
            // Passes in the subclass hooks below; with the defaults the time limit is 0 and both
            // affix lists are null.
            return BattleConfig.CreateFromPvpBattle(PvpBattle, TimeLimit, AdditionalNonPlayerHeroAffixes, AdditionalHeroAffixes);
        }

        public override JSONServerCommand QuitDungeon(ServerCommandCallback callback, QuitDungeonParams quitDungeonParams)
        {
            // Quitting reports playerWon as false and sends the app's bundle version. TimeEntered
            // comes from the stored PvP battle rather than a runner. With no BattleRunner, the
            // finish parameters are an empty dictionary.
            PlayerFinishPvpBattleServerCommand cmd = new PlayerFinishPvpBattleServerCommand(
                callback,
                _sourceType, 
                PvpBattle.TimeEntered, 
                quitDungeonParams.HeroesControlled, 
                false, 
                MMBridge.Instance.GetBundleVersion(), 
                quitDungeonParams.BattleResult,
                quitDungeonParams.BattleRunner != null ? GetFinishDungeonBattleParams(quitDungeonParams.BattleRunner) : new Dictionary<string, object>());
            cmd.StartRequest();
            return cmd;
        }

        public override JSONServerCommand FinishDungeon(ServerCommandCallback callback, BattleRunner battleRunner, bool playerWon, string clientVersion)
        {
            // The win flag and client version come from the caller, and the entry time comes from
            // the runner.
            PlayerFinishPvpBattleServerCommand cmd = new PlayerFinishPvpBattleServerCommand(
                callback,
                _sourceType, 
                battleRunner.TimeEntered, 
                battleRunner.GetHeroesControlled(), 
                playerWon, 
                clientVersion,
                battleRunner.GetDungeonResult(),
                GetFinishDungeonBattleParams(battleRunner));
            cmd.StartRequest();
            return cmd;
        }

        public override void EnterDungeon(ServerCommandCallback callback)
        {
            ProfilingUtil.StartServer(ProfilingMetric.DungeonLoad, "Enter pvp battle start");

            // Profiling marks bracket the request, and the callback receives the server's
            // arguments unchanged.
            PlayerEnterPvpBattleServerCommand EnterPvpBattle = new PlayerEnterPvpBattleServerCommand((success, serverResultObjects, flashInfo)=>{
                ProfilingUtil.MarkServer(ProfilingMetric.DungeonLoad, "Enter pvp battle complete");
                callback(success, serverResultObjects, flashInfo);    
            }, _sourceType, GetEnterDungeonBattleParams());
            EnterPvpBattle.StartRequest();
        }
        #endregion 

        #region Protected methods

        /// <summary>
        /// Zero by default; KohCastleGameMode returns the configured battle duration.
        /// </summary>
        protected virtual int TimeLimit 
        {
            get { return 0; }
        }

        public virtual List<StaticAffixGroup> AdditionalHeroAffixes
        {
            get { return null; }
        }

        public virtual List<StaticAffixGroup> AdditionalNonPlayerHeroAffixes
        {
            get { return null; }
        }

        /// <summary>
        /// These are hooks for extra request parameters. The base versions return new empty
        /// dictionaries, so a subclass that does not override them sends no extra keys.
        /// </summary>
        protected virtual System.Collections.Generic.Dictionary<string, object> GetEnterDungeonBattleParams()
        {
            return new System.Collections.Generic.Dictionary<string, object>();
        }

        /// <summary>
        /// QuitDungeon also calls this when a BattleRunner is present.
        /// </summary>
        protected virtual System.Collections.Generic.Dictionary<string, object> GetFinishDungeonBattleParams(BattleRunner battleRunner)
        {
            return new System.Collections.Generic.Dictionary<string, object>();
        }

        #endregion

        protected PlayerPvpBattle PvpBattle
        {
            get
            {
                // Keeps whichever record is present at the first non-null read.
                if(_playerPvpBattle == null)
                {
                    _playerPvpBattle = RemoteDataModel.Instance.PlayerPvpBattle;
                }
                return _playerPvpBattle;
            }
        }
    }
}
