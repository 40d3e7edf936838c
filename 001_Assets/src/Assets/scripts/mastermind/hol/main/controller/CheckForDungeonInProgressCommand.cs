/*
 * Looks for a run the player left in progress and lets them resume it. Execute tries three checks
 * in a fixed order: an active PvP match, an active normal dungeon, then an active raid boss. The
 * first check that finds a run stops the chain. Each check builds an IGameMode from the saved
 * remote data and the static definitions. Most cases then open the resume popup through
 * ShowResumeDungeonPopup. A normal dungeon found while a tutorial step is resuming skips the popup
 * and dispatches the resume or don't-resume signal directly.
 */
using UnityEngine;
using System;
using System.IO;
using System.Linq;
using mastermind.hol.gamedata.util;
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.core.net;
using Assets.scripts.mastermind.hol.battle.gamemodes;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.gamedata.models.property;
using mastermind.gamedata.models.castles;
using mastermind.hol.gamedata.models.castles;
using mastermind.hol.gamedata.models.raidboss;
using mastermind.hol.gamedata.models.pvp;
using mastermind.hol.main;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.net;
using Assets.scripts.mastermind.hol.util;
using Assets.scripts.mastermind.hol.bg;
using Assets.scripts.mastermind.hol.battle.model;
using Assets.scripts.mastermind.hol.popups;
using Assets.scripts.mastermind.hol.tutorial;
using mastermind.hol.battlesim.model;

namespace Assets.scripts.mastermind.hol.main.controller
{
	public class CheckForDungeonInProgressCommand : strange.extensions.command.impl.Command
	{
		[Inject]
		public IRemoteDataModel RemoteDataModel { get; set; }
		
		[Inject]
		public IPopupManager PopupManager { get; set; }

		[Inject]
		public ResumeDungeonSignal ResumeDungeonSignal { get; set; }
		
		[Inject]
		public DontResumeDungeonSignal DontResumeDungeonSignal { get; set; }

		[Inject]
		public ITutorialController TutorialController { get; set; }

		private bool CheckNewPvp()
		{
			// Maps each PvP match type that can be resumed to a factory that builds its game mode
			// from the saved battle's BattleParams. Any key missing from BattleParams defaults to
			// 0 before Convert.ToInt32 turns it into an int.
			var pvpFuncsByGameMode = new Dictionary<PvpMatchType, Func<PlayerPvpBattle, IGameMode>> 
			{
				{ PvpMatchType.Duel, (battle) => new PvpGameMode() },
				{ PvpMatchType.Harvester, (battle) => new HarvesterGameMode(Convert.ToInt32(DictionaryUtil.Get(battle.BattleParams, "harvester_unique_id", 0)), Convert.ToInt32(DictionaryUtil.Get(battle.BattleParams, "revenge_unique_id", 0))) },
				{ PvpMatchType.KohCastle, (battle) => {
				    int kohId = Convert.ToInt32(DictionaryUtil.Get(battle.BattleParams, "koh_id", 0));
				    int castleId = Convert.ToInt32(DictionaryUtil.Get(battle.BattleParams, "castle_id", 0));
				    int affixId = Convert.ToInt32(DictionaryUtil.Get(battle.BattleParams, "koh_affix_id", 0));
				    var koh = StaticDataModel.Instance.Get<IStaticKoh>(kohId);
				    var castle = StaticDataModel.Instance.Get<IStaticKohCastle>(castleId);
				    // An affix id of 0 or below, which includes a missing key, passes a null affix
				    // instead of looking one up.
				    IStaticKohAffix affix = affixId > 0 ? StaticDataModel.Instance.Get<IStaticKohAffix>(affixId) : null;
				    return new KohCastleGameMode(koh, castle, affix);
				}},
				{ PvpMatchType.KohCastleAttacker, (battle) => {
				    int kohId = Convert.ToInt32(DictionaryUtil.Get(battle.BattleParams, "koh_id", 0));
				    int castleId = Convert.ToInt32(DictionaryUtil.Get(battle.BattleParams, "castle_id", 0));
				    int affixId = Convert.ToInt32(DictionaryUtil.Get(battle.BattleParams, "koh_affix_id", 0));
				    var koh = StaticDataModel.Instance.Get<IStaticKoh>(kohId);
				    var castle = StaticDataModel.Instance.Get<IStaticKohCastle>(castleId);
				    IStaticKohAffix affix = affixId > 0 ? StaticDataModel.Instance.Get<IStaticKohAffix>(affixId) : null;
				    return new KohCastleGameMode(koh, castle, affix);
				}}
			};

			var pvpBattle = RemoteDataModel.PlayerPvpBattle;
			// A saved battle that is no longer active is ignored, so an ended match never prompts
			// a resume.
			if (pvpBattle != null
				&& pvpBattle.IsActive())
			{
				if (pvpFuncsByGameMode.ContainsKey(pvpBattle.MatchType))
				{
					// The popup is titled with the opponent's display name, not a dungeon name.
					ShowResumeDungeonPopup(pvpFuncsByGameMode[pvpBattle.MatchType](pvpBattle), pvpBattle.DisplayMatchPlayerName);
					return true;
				}
				else
				{
					// An unrecognized type is only logged, and the method then returns false, so
					// Execute goes on to the dungeon checks.
					Logger.Error("Found inprogress match but didn't recognize type [{0}]", RemoteDataModel.PlayerPvpBattle.MatchType);
				}
			}
			
			return false;
		}

		private bool CheckLimitedNormalDungeon()
		{
			if (RemoteDataModel.PlayerDungeonList != null && RemoteDataModel.PlayerDungeonList.HasActiveDungeon())
			{
				var playerDungeon = RemoteDataModel.PlayerDungeonList.ActiveDungeon();
				var gameMode = new NormalGameMode(playerDungeon.StaticDungeon, playerDungeon.LootMultiplier);
				
				// While a tutorial step is resuming, no popup is shown. The first tutorial dungeon
				// resumes automatically only when auto-load is enabled, and every other active
				// dungeon is quit.
				if (TutorialController.ShouldResumeTutorialStep)
				{
					if (StaticGameProp.EnableTutorialAutoDungeonLoad && playerDungeon.StaticId == StaticGameProp.TutorialFirstDungeon)
					{
						ResumeDungeonSignal.Dispatch(gameMode);
					}
					else
					{
						// Persistent settings are loaded first because QuitDungeonParams on the
						// next line is built from this same instance.
						PersistentDungeonData.Instance.LoadPersistentSettingsJson(null);
						DontResumeDungeonSignal.Dispatch(gameMode, new QuitDungeonParams(PersistentDungeonData.Instance));
					}
				}
				else
				{
					// The localized display name acts as a format string, and the map display name
					// fills its {0} slot.
					var dungeonName = string.Format(LocalizationModel.Instance.Get(playerDungeon.StaticDungeon.DisplayName), playerDungeon.StaticDungeon.MapDisplayName);
					ShowResumeDungeonPopup(gameMode, dungeonName);
				}
				
				// All three branches return true, so Execute skips the raid boss check once any
				// active normal dungeon is handled.
				return true;
			}

			return false;
		}
		
		private bool CheckPersonalBoss()
		{
			return false;
		}
		
		private bool CheckRaidBoss()
		{
			if (RemoteDataModel.RaidBossDungeonList != null && RemoteDataModel.RaidBossDungeonList.HasActiveDungeon())
			{
				var playerRaidBoss = RemoteDataModel.RaidBossDungeonList.AciveDungeon();
				var gameMode = new RaidBossGameMode(playerRaidBoss.StaticDungeon, playerRaidBoss.RaidBossDifficultyId);
				// First throws if every battle is complete, so an active raid boss must still have
				// an unfinished battle here.
				var activeBattle = playerRaidBoss.Battles.First(x => !x.IsComplete());
				ShowResumeDungeonPopup(gameMode, activeBattle.StaticBattleCategory.DisplayName);
				
				return true;
			}
			
			return false;
		}

		public override void Execute()
		{
			// The first check that finds a run in progress handles it; the others are skipped.
			if (!CheckNewPvp() && !CheckLimitedNormalDungeon() && !CheckRaidBoss())
			{
				CheckPersonalBoss();
			}
		}

		/// <summary>
		/// Only opens and fills the popup. Whether the player resumes or abandons the run is left
		/// to ResumeDungeonPopupView.
		/// </summary>
		private void ShowResumeDungeonPopup(IGameMode gameMode, string dungeonName)
		{
			var resumeDungeonPopup = PopupManager.LoadPopup(Popups.ResumeDungeon);
			var popupView = resumeDungeonPopup.GetComponent<ResumeDungeonPopupView>();
			popupView.PopulateDungeon(dungeonName, gameMode);
		}
	}
}
