/*
 * Builds and refreshes the display state for one raid-boss dungeon: the constructor creates one
 * battle model per battle from the dungeon's static battle categories, and Update later feeds in
 * remote dungeon data to refresh those battles and rebuild the rankings and rewards lists. The
 * active dungeon passed to Update is kept in a field, and the in-progress, expiry and
 * HasRemoteData checks read it. Until Update is first called, that field is null. RaidInProgress
 * and HasRemoteData then report false, and Rankings and Rewards stay empty. Inside Update, battles
 * are refreshed before ActiveBattle is recomputed, so ActiveBattle reflects the new completion
 * state.
 */
using System;
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.gamedata.models.raidboss;

namespace Assets.scripts.mastermind.hol.worldmap_raidboss.models
{
    public class RaidBossListDisplayModel : IBossListDisplayModel, IRaidBossListDisplayModel
    {
        public IBossBattleDisplayModel ActiveBattle { get; private set; }

        public List<IRaidBossBattleDisplayModel> Battles { get; private set; }

        public List<IRaidBossRankingDisplayModel> Rankings { get; private set; }

        public List<IRaidBossRewardDisplayModel> Rewards { get; private set; }

        public IStaticDungeon StaticDungeon { get; set; }

        public DungeonCooldownInfo CooldownInfo { get; set; }

        /// <summary>
        /// Active dungeon from the last Update call; null before any Update and whenever Update is
        /// given no active dungeon.
        /// </summary>
        private RaidBossDungeon _raidBossDungeon;

        public bool RaidInProgress
        {
            // A raid counts as in progress only when there is an active dungeon, it names a
            // raider, and the expiry check below has not passed.
            get { return _raidBossDungeon != null && !string.IsNullOrEmpty(_raidBossDungeon.RaiderPlayerId) && !IsRaidExpired(); }
        }

        private bool IsRaidExpired()
        {
            if (_raidBossDungeon != null)
            {
                IStaticRaidBossDifficulty difficulty = StaticDataModel.Instance.Get<IStaticRaidBossDifficulty>(_raidBossDungeon.RaidBossDifficultyId);
                if (difficulty != null)
                {
                    // The expiry allows 60 seconds beyond the difficulty's duration. For example,
                    // a start of 1000 and a duration of 3600 give 4660, and the raid is expired
                    // from that second on because of >=. If the difficulty lookup returns null,
                    // the raid is never treated as expired.
                    int expireTime = _raidBossDungeon.TimeRaidStarted + difficulty.DurationSeconds + 60;
                    return MmDateTime.Now.UnixTime >= expireTime;
                }
            }
            return false;
        }

        public string RaidInProgressText
        {
            // Find returns null for a raider who is not in the loaded guild member list; that
            // raider is shown with an empty name.
            get
            {
                if (!RaidInProgress)
                {
                    return string.Empty;
                }
                GuildMember raider = RemoteDataModel.Instance.Guild.Members.Find(x => x.MemberId == _raidBossDungeon.RaiderPlayerId);
                return string.Format(LocalizationModel.Instance.Get("RAIDBOSS_IN_PROGRESS"), raider != null ? raider.GetMemberName() : string.Empty);
            }
        }

        public string DisplayLimitedTimeText
        {
            get
            {
                // Shows the remaining time while the dungeon is active, otherwise the localized
                // finished label.
                if (StaticDungeon.IsActive())
                {
                    return StaticDungeon.GetTimeRemaining();
                }
                return LocalizationModel.Instance.Get("FINISHED_LABEL");
            }
        }

        public RaidBossListDisplayModel(IStaticDungeon staticDungeon)
        {
            // Only RAID_BOSS dungeons are accepted; any other type throws before any list is
            // created.
            if (staticDungeon.Type != DungeonType.RAID_BOSS)
            {
                throw new Exception("static dungeon is of type [" + staticDungeon.Type + "], but should be raid_boss");
            }
            StaticDungeon = staticDungeon;

            Rankings = new List<IRaidBossRankingDisplayModel>();
            Rewards = new List<IRaidBossRewardDisplayModel>();
            Battles = new List<IRaidBossBattleDisplayModel>(staticDungeon.NumBattles);

            // Battle numbers in the categories are 1-based, so slot j takes the categories with
            // BattleNum j+1. For example, NumBattles 3 fills slots 0 to 2 from BattleNum 1 to 3. A
            // battle with no matching category gets an empty list.
            List<IStaticBattleCategory> categories = StaticDataModel.Instance.GetWhere<IStaticBattleCategory>(x => x.DungeonId == staticDungeon.Id);
            for (int j = 0; j < staticDungeon.NumBattles; j++)
            {
                Battles.Add(new RaidBossBattleDisplayModel(categories.FindAll(x => x.BattleNum == j + 1)));
            }
            // ActiveBattle is the first battle that is not complete, or null when all are
            // complete.
            ActiveBattle = Battles.Find(x => !x.IsComplete);
        }

        public void Update(RaidBossDungeonList dungeonList, RaidBossDungeon activeDungeon)
        {
            _raidBossDungeon = activeDungeon;
            // UpdateBattles must run before ActiveBattle is recomputed, otherwise ActiveBattle
            // would be chosen from stale completion states.
            UpdateBattles(activeDungeon);
            UpdateRankings(activeDungeon);
            ActiveBattle = Battles.Find(x => !x.IsComplete);
            UpdateRewards(dungeonList, activeDungeon);
        }

        private void UpdateBattles(RaidBossDungeon activeDungeon)
        {
            if (activeDungeon != null)
            {
                // On a count mismatch the battles keep their previous state. Update still goes on
                // to rebuild rankings, ActiveBattle and rewards.
                if (activeDungeon.Battles.Count != Battles.Count)
                {
                    Logger.Error("battle count missmatch");
                    return;
                }

                for (int i = 0; i < activeDungeon.Battles.Count; i++)
                {
                    Battles[i].Update(activeDungeon.Battles[i]);
                }
            }
            else
            {
                foreach (IRaidBossBattleDisplayModel battle in Battles)
                {
                    // With no active dungeon, each battle is updated with null.
                    battle.Update(null);
                }
            }
        }

        private void UpdateRankings(RaidBossDungeon activeDungeon)
        {
            // A new list is built on each call, so a list obtained earlier from Rankings keeps its
            // old contents. The list stays empty when there is no dungeon, no contributions or no
            // guild.
            Rankings = new List<IRaidBossRankingDisplayModel>();
            if (activeDungeon != null && activeDungeon.DamageContributions != null && RemoteDataModel.Instance.Guild != null)
            {
                List<GuildMember> members = RemoteDataModel.Instance.Guild.Members;
                foreach (DamageContribution damageContribution in activeDungeon.DamageContributions)
                {
                    // Contributions from players who are not in the loaded guild member list are
                    // left out of the ranking.
                    GuildMember gm = members.Find(x => x.MemberId == damageContribution.PlayerId);
                    if (gm != null)
                    {
                        Rankings.Add(new RaidBossRankingDisplayModel(damageContribution, gm));
                    }
                }
            }

            // Sorts by damage, highest first. For example, damages 500, 1200 and 800 become 1200,
            // 800, 500.
            Rankings.Sort((x, y) => y.DamageContribution.Damage.CompareTo(x.DamageContribution.Damage));
        }

        private void UpdateRewards(RaidBossDungeonList dungeonList, RaidBossDungeon activeDungeon)
        {
            // Rewards hold two kinds of entry: claimable rewards from every dungeon in the list,
            // then one entry without a BattleReward for each incomplete battle of the active
            // dungeon. The second kind reports IsClaimable as false.
            Rewards = new List<IRaidBossRewardDisplayModel>();
            if (dungeonList != null)
            {
                foreach (RaidBossDungeon d in dungeonList.RaidBossDungeons)
                {
                    foreach (BattleReward br in d.BattleRewards)
                    {
                        if (br.IsClaimable())
                        {
                            Rewards.Add(new RaidBossRewardDisplayModel(d, br.StaticBattleCategory, br));
                        }
                    }
                }
            }

            if (activeDungeon != null)
            {
                foreach (RaidBossBattle raidBossBattle in activeDungeon.Battles)
                {
                    if (!raidBossBattle.IsComplete())
                    {
                        Rewards.Add(new RaidBossRewardDisplayModel(activeDungeon, raidBossBattle.StaticBattleCategory));
                    }
                }
            }
        }

        /// <summary>
        /// True once Update has received a non-null active dungeon.
        /// </summary>
        public bool HasRemoteData()
        {
            return _raidBossDungeon != null;
        }
    }
}
