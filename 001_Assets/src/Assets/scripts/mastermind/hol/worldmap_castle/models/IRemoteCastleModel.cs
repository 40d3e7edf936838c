using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.mastermind.hol.worldmap_castle.commands;
using mastermind.core.util;
using mastermind.gamedata.models.castles;
using mastermind.gamedata.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.castles;
using mastermind.hol.gamedata.models.chat;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.gamedata.util;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.worldmap_castle.models
{
	public interface IRemoteCastleModel
	{
		event EventHandler CastlesChanged;
		KohCastle GetCastle(int castleId);
		int GetCastleCountInCluster(int clusterId);
		int GetCastleRewardRate();
		IEnumerable<KohCastle>GetCastlesForAct(IStaticAct act);
		string GetCastleWorldName();
		IStaticKoh GetKoh();
		IStaticKohAffix GetKohAffix(KohCastle castle);
		CastleType GetKohType();
		int GetOwnedCastleCount();
		IEnumerable<KohCastle>GetPlayerCastles(string playerId);
		List<KohGuildRanking>GetRankings();
		string GetTimeRemainingForKoh(MmDateTime mmDateTime = null);
		void Initialize();
		bool IsActive();
		bool IsCastleActive(IStaticKohCastle castle);
		void StartPollForCastle();
		void StopPollForCastle();
	}
}
