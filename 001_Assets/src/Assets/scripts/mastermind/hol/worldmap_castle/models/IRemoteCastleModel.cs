/*
 * Declares the castle data behind the castle world map: castles by id, act, cluster or owner,
 * counts, guild rankings, the Koh and its affixes, and the time remaining. Initialize and the
 * start and stop polling pair drive its updates, and CastlesChanged tells listeners when castles
 * change.
 */
using System;
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.gamedata.models.castles;
using mastermind.hol.gamedata.models.castles;
using mastermind.hol.gamedata.models.dungeon;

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
