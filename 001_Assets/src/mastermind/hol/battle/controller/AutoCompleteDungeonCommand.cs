/*
 * Asks the server to auto-complete the current dungeon with the injected loot multiplier and, on
 * success, has the game mode load the dungeon-complete frontend.
 */
using strange.extensions.command.impl;
using Assets.scripts.mastermind.hol.battle.model;
using mastermind.hol.net;
using mastermind.hol.gamedata.net;
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using mastermind.gamedata.models.common;
using mastermind.core.util;

namespace mastermind.hol.battle.controller
{
	public class AutoCompleteDungeonCommand : Command
	{
		[Inject]
		public IGameMode GameMode
		{
			get;
			set;
		}

		[Inject]
		public int LootMultiplierValue
		{
		    get;
		    set;
		}

		public AutoCompleteDungeonCommand()
		{
		}

		public override void Execute()
		{
			// Retain keeps the command alive until the asynchronous server reply arrives; Release
			// runs on both success and failure.
			Retain();

			new AutoCompleteDungeonServerCommand(OnAutoCompleteDungeon, GameMode.StaticDungeon.Id, LootMultiplierValue).StartRequest();
		}

		private void OnAutoCompleteDungeon(bool success, List<IRemoteModel> serverResultObjects, FlashInfo flashInfo)
		{
			if (success)
			{
				GameMode.DungeonCompleteLoadFrontend();
			}
			else
			{
				Logger.Error("AutoCompleteDungeonCommand failed!");
			}

			Release();
		}
	}
}
