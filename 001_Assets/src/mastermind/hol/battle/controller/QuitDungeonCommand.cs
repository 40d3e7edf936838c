/*
 * Ends a dungeon early. It stops the running battle, puts the game mode on the dungeon model, and
 * asks that game mode to quit the dungeon with the injected parameters. Retain keeps the command
 * alive until the quit callback arrives.
 */
using System.Collections.Generic;
using Assets.scripts.mastermind.hol.battle.model;
using mastermind.gamedata.models.common;
using mastermind.hol.battle.model;
using mastermind.hol.battlesim.model;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.net;
using strange.extensions.command.impl;

namespace mastermind.hol.battle.controller {
    public class QuitDungeonCommand : Command {
        [Inject]
        public IGameMode GameMode { get; set; }

        [Inject]
        public IDungeonModel DungeonModel { get; set; }

        [Inject]
        public IRemoteDataModel RemoteDataModel { get; set; }

        [Inject]
        public QuitDungeonParams QuitDungeonParams { get; set; }

        public override void Execute() {
            Retain();
            BattleProxy.Instance.StopBattle();
            DungeonModel.GameMode = GameMode;
            GameMode.QuitDungeon(CommandComplete, QuitDungeonParams);
        }

        /// <summary>
        /// Releases whether or not the quit succeeded, ignoring the returned models and flash info.
        /// </summary>
        void CommandComplete(bool success, List<IRemoteModel> resultObjects, FlashInfo flashInfo) {
            Release();
        }
    }
}
