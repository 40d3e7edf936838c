/*
 * Tracks king-of-the-hill castle state for the world map by merging the server snapshot held in
 * RemoteDataModel with newer copies pushed through CastlePubsubManager, and raises CastlesChanged
 * whenever either source changes. Initialize must run first: it subscribes to both sources and
 * creates the polling coroutine that StartPollForCastle later runs. The poll loop dispatches
 * GetKohCastlesSignal, and its callback schedules the next request from the ping frequency and the
 * current or next event boundary. Queries such as MyCastles, the reward rate and the cluster
 * counts all go through GetCastles, so each reflects the merged view at the moment it is
 * enumerated.
 */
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
    public class RemoteCastleModel : IRemoteCastleModel
    {
        [Inject]
        public GetKohCastlesSignal GetKohCastlesSignal { get; set; }

        public event EventHandler CastlesChanged;

        /// <summary>
        /// Unix time in seconds of the last completed castle fetch; UpdateNextPollTime adds the
        /// ping frequency to it.
        /// </summary>
        private int _lastGetCastlesSeconds;
        /// <summary>
        /// True from dispatch until the fetch callback runs; the poll loop issues no new request
        /// while it is set.
        /// </summary>
        private bool _castleRequestActive;
        /// <summary>
        /// Unix time before which the loop does not poll; it starts at 0, so the first pass
        /// requests at once.
        /// </summary>
        private int _nextPollTime;

        private CastlePubsubManager _castlePubsubManager;
        /// <summary>
        /// Created once in Initialize and shared by start and stop, so a restart continues the same
        /// loop instead of creating a fresh one.
        /// </summary>
        private IEnumerator _pollForCastles;
        /// <summary>
        /// Latest pushed copy of each castle, keyed by castle Id; GetCastles prefers an entry only
        /// when it is newer than the snapshot.
        /// </summary>
        private Dictionary<string, KohCastle> _pubnubCastles = new Dictionary<string, KohCastle>();

        /// <summary>
        /// Event definition resolved by RefreshActiveKoh; null until a refresh finds one.
        /// </summary>
        private IStaticKoh _activeKoh;
        /// <summary>
        /// Upcoming event cached by GetTimeRemainingForKoh and cleared whenever an active event is
        /// resolved.
        /// </summary>
        private IStaticKoh _nextActiveKoh;
        private readonly ModelValueListCache<IStaticKoh> _activeStaticKohCacheValues = new ModelValueListCache<IStaticKoh>();

        public void Initialize()
        {
            _castlePubsubManager = new CastlePubsubManager();
            _castlePubsubManager.CastlesUpdated += OnPubsubCastlesUpdated;
            _castlePubsubManager.Subscribe();

            RemoteDataModel.Instance.KohCastleChanged += OnRemoteDataModelCastleUpdated;
            RemoteDataModel.Instance.KohCastlesChanged += OnRemoteDataModelCastlesUpdated;

            _pollForCastles = PollForCastles();
            _nextPollTime = 0;
        }

        public bool IsActive()
        {
            return GetActiveStaticKoh() != null;
        }

        public bool IsCastleActive(IStaticKohCastle castle)
        {
            // True only when an event is running and the snapshot holds a castle whose StaticId
            // matches this definition's Id.
            return IsActive() && RemoteDataModel.Instance.KohCastles != null && RemoteDataModel.Instance.KohCastles.Castles != null && RemoteDataModel.Instance.KohCastles.Castles.Any(x => x.StaticId == castle.Id);
        }

        /// <summary>
        /// Lazy iterator that re-reads the snapshot and the pushed copies on each enumeration. A
        /// pushed copy replaces the snapshot entry only if its Name matches and its Version is
        /// strictly higher: snapshot version 4 with pushed 5 yields the pushed copy, while pushed 4
        /// yields the snapshot one. A missing snapshot or castle list yields nothing.
        /// </summary>
        public IEnumerable<KohCastle> GetCastles()
        {
            var rdmKohCastle = RemoteDataModel.Instance.KohCastles;
            if (rdmKohCastle != null && rdmKohCastle.Castles != null)
            {
                foreach (var castle in rdmKohCastle.Castles)
                {
                    KohCastle pubCastle;
                    if (_pubnubCastles.TryGetValue(castle.Id, out pubCastle) && pubCastle.Name == castle.Name && pubCastle.Version > castle.Version)
                    {
                        yield return pubCastle;
                    }
                    else
                    {
                        yield return castle;
                    }
                }
            }
        }

        public IEnumerable<KohCastle> GetPlayerCastles(string playerId)
        {
            return GetCastles().Where(x => x.PlayerId == playerId);
        }

        public IEnumerable<KohCastle> GetCastlesForAct(IStaticAct act)
        {
            return GetCastles().Where(x => x.StaticKohCastle.ActId == act.Id);
        }

        public IEnumerable<KohCastle> MyCastles()
        {
            return GetCastles().Where(x => x.PlayerId == RemoteDataModel.Instance.Player.Id);
        }

        private IEnumerable<KohCastle> GuildCastles()
        {
            // Empty unless the event is guild type, a guild is loaded and the player has a guild
            // id.
            if (GetKohType() == CastleType.GuildKingOfTheHill && RemoteDataModel.Instance.Guild != null && RemoteDataModel.Instance.Player.GuildId != null)
            {
                return GetCastles().Where(x => x.GuildId == RemoteDataModel.Instance.Player.GuildId);
            }

            return new List<KohCastle>();
        }

        public KohCastle GetCastle(int castleId)
        {
            return GetCastles().FirstOrDefault(x => x.StaticId == castleId);
        }

        public void StartPollForCastle()
        {
            ThreadHelper.Instance.StartCoroutine(_pollForCastles);
        }

        public void StopPollForCastle()
        {
            try
            {
                ThreadHelper.Instance.StopCoroutine(_pollForCastles);
            }
            catch (MissingReferenceException)
            {
                // IGNORE: Screen has been unloaded. nothing to stop
            }
        }

        private IEnumerator PollForCastles()
        {
            while (true)
            {
                // Waits in one-second steps, so a request can start up to a second after
                // _nextPollTime passes.
                while (_castleRequestActive || _nextPollTime > MmDateTime.Now.UnixTime)
                {
                    yield return new WaitForSeconds(1);
                }

                // Set before dispatch so the next pass waits; only the callback clears it, so no
                // second request is issued until it runs.
                _castleRequestActive = true;
                GetKohCastlesSignal.Dispatch(() =>
                {
                    _castleRequestActive = false;
                    _lastGetCastlesSeconds = MmDateTime.Now.UnixTime;
                    _nextPollTime = UpdateNextPollTime();
                });
                yield return new WaitForSeconds(1);
            }
        }

        private void OnPubsubCastlesUpdated(List<KohCastle> castles)
        {
            foreach (var castle in castles)
            {
                UpdatePubnubValue(castle);
            }

            if (CastlesChanged != null)
            {
                CastlesChanged(this, null);
            }
        }

        private void OnRemoteDataModelCastlesUpdated(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A full snapshot counts as a fetch, which pushes the next poll time back, and it may
            // change which event is active.
            _lastGetCastlesSeconds = MmDateTime.Now.UnixTime;
            RefreshActiveKoh();
            if (CastlesChanged != null)
            {
                CastlesChanged(this, null);
            }
        }

        private void OnRemoteDataModelCastleUpdated(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A single-castle update goes through the same version check as pushed castles, so it
            // can override the snapshot entry in GetCastles.
            UpdatePubnubValue(RemoteDataModel.Instance.KohCastle);
            if (CastlesChanged != null)
            {
                CastlesChanged(this, null);
            }
        }

        private void UpdatePubnubValue(KohCastle updatedCastle)
        {
            KohCastle currentCastle;
            // Replaces the entry when it is absent or its stored Version is not higher. Equal
            // versions are overwritten: stored 3 with incoming 3 takes the incoming copy, while
            // stored 4 with incoming 3 keeps the stored one.
            if (!_pubnubCastles.TryGetValue(updatedCastle.Id, out currentCastle) ||
                currentCastle.Version <= updatedCastle.Version)
            {
                _pubnubCastles[updatedCastle.Id] = updatedCastle;
            }
        }

        /// <summary>
        /// Picks the earlier of the regular ping time and one second after the active event ends or
        /// the next one starts. For example, a last fetch at 1000 with frequency 60 gives 1060, and
        /// an active event ending 20 s after now=1000 gives 1021, so 1021 is returned. With no
        /// active or upcoming event the boundary stays Int32.MaxValue and only the ping frequency
        /// applies.
        /// </summary>
        private int UpdateNextPollTime()
        {
            int nextPollTime = Int32.MaxValue;
            int serverControlBuffer = 1; // try to poll just after koh is active/not active                        
            if (_activeKoh != null && _activeKoh.IsActive())
            {
                nextPollTime = MmDateTime.Now.UnixTime + (int)_activeKoh.GetTimeSpanRemaining().TotalSeconds + serverControlBuffer;
            }
            else if (GetNextKoh() != null)
            {
                nextPollTime = MmDateTime.Now.UnixTime + (int)GetNextKoh().GetTimeSpanTillStart().TotalSeconds + serverControlBuffer;
            }

            return (int)Math.Min(_lastGetCastlesSeconds + (double)StaticGameProp.KohCastlesPingFrequencySeconds, nextPollTime);
        }

        private void RefreshActiveKoh()
        {
            var currentCastles = RemoteDataModel.Instance.KohCastles;
            _activeKoh = null;
            int id;
            // The snapshot Id's text before the first ':' is parsed as the static event id, so
            // "12:x" looks up id 12. With no snapshot, or a prefix that is not a number, it falls
            // back to whichever definition is active now.
            if (currentCastles != null && int.TryParse(currentCastles.Id.Split(':')[0], out id))
            {
                _activeKoh = StaticDataModel.Instance.Get<IStaticKoh>(id);
            }
            else
            {
                _activeKoh = GetActiveStaticKoh();
            }

            // A resolved active event makes the cached upcoming event stale, so it is cleared for
            // GetTimeRemainingForKoh to recompute.
            if (_activeKoh != null)
            {
                _nextActiveKoh = null;
            }
        }

        public int GetOwnedCastleCount()
        {
            return MyCastles().Count();
        }

        /// <summary>
        /// Caches a count per cluster so each cluster is counted once, then adds each currency
        /// reward of every owned castle together with its floored cluster bonus. For example,
        /// amount 10 with bonus 0.25 adds 10 + floor(2.5) = 12. Different currencies are summed
        /// into one number.
        /// </summary>
        public int GetCastleRewardRate()
        {
            if (!MyCastles().Any())
            {
                return 0;
            }
            DefaultDictionary<int, int> countCache = new DefaultDictionary<int, int>();
            foreach (var castle in MyCastles())
            {
                if (!countCache.ContainsKey(castle.StaticKohCastle.ClusterId))
                {
                    countCache[castle.StaticKohCastle.ClusterId] = GetCastleCountInCluster(castle.StaticKohCastle.ClusterId);
                }
            }

            int rate = 0;
            foreach (var castle in MyCastles())
            {
                var clusterCount = countCache[castle.StaticKohCastle.ClusterId];
                foreach (var reward in castle.StaticKohCastle.CurrencyRewardsPerMinute)
                {
                    var amount = reward.Amount;
                    float clusterBonus = castle.StaticKohCastle.GetClusterBonus(clusterCount);
                    amount += (int)Math.Floor(amount * clusterBonus);
                    rate += amount;
                }
            }

            return rate;
        }

        public int GetCastleCountInCluster(int clusterId)
        {
            // In guild events the cluster counts the guild's castles, otherwise only the player's
            // own.
            IEnumerable<KohCastle> kohCastles = GetKohType() == CastleType.GuildKingOfTheHill ? GuildCastles() : MyCastles();
            return kohCastles.Count(x => x.StaticKohCastle.ClusterId == clusterId);
        }

        /// <summary>
        /// Returns the active event's remaining time, else the time until the next event, else an
        /// empty string; the next event is looked up once and then cached.
        /// </summary>
        public string GetTimeRemainingForKoh(MmDateTime mmDateTime = null)
        {
            MmDateTime dateTime = mmDateTime ?? MmDateTime.Now;
            if (_activeKoh != null && _activeKoh.IsActive(dateTime))
            {
                return _activeKoh.GetTimeRemaining(dateTime);
            }

            if (_nextActiveKoh == null)
            {
                _nextActiveKoh = GetNextKoh();
            }

            if (_nextActiveKoh != null)
            {
                return _nextActiveKoh.GetTimeTillStart();
            }

            return string.Empty;
        }

        public List<KohGuildRanking> GetRankings()
        {
            return RemoteDataModel.Instance.KohCastles != null && RemoteDataModel.Instance.KohCastles.GuildRankings != null ?
                RemoteDataModel.Instance.KohCastles.GuildRankings :
                new List<KohGuildRanking>();
        }

        /// <summary>
        /// Scans every definition not running now and keeps the one with the smallest time until
        /// start; returns null when all are active or there are none.
        /// </summary>
        public IStaticKoh GetNextKoh()
        {
            TimeSpan shortestRemainTime = TimeSpan.MaxValue;
            IStaticKoh shortestRemainTimeStaticKoh = null;
            foreach (var kohDefinition in AllStaticKoh)
            {
                if (!kohDefinition.IsActive())
                {
                    var remainTime = kohDefinition.GetTimeSpanTillStart();
                    if (remainTime < shortestRemainTime)
                    {
                        shortestRemainTime = remainTime;
                        shortestRemainTimeStaticKoh = kohDefinition;
                    }
                }
            }
            return shortestRemainTimeStaticKoh;
        }

        /// <summary>
        /// NPC castles get no affix. Affixes are walked in ascending MinNumOwnedCastles order and
        /// the last one whose threshold the owner meets wins, so thresholds 0, 3 and 5 with 4 owned
        /// castles return the 3 one. Returns null if even the lowest threshold is not met.
        /// </summary>
        public IStaticKohAffix GetKohAffix(KohCastle castle)
        {
            if (castle.IsNpc())
            {
                return null;
            }

            int playerCastleCount = GetPlayerCastles(castle.PlayerId).Count();

            IStaticKohAffix bestAffix = null;
            foreach (var affix in StaticDataModel.Instance.GetWhere<IStaticKohAffix>(x => true).OrderBy(x => x.MinNumOwnedCastles))
            {
                if (affix.MinNumOwnedCastles <= playerCastleCount)
                {
                    bestAffix = affix;
                }
                else
                {
                    break;
                }
            }

            return bestAffix;
        }

        public IStaticKoh GetActiveStaticKoh()
        {
            var staticKohs = AllStaticKoh;
            // Takes the first definition active at the current time; if several overlap, list
            // order decides.
            var activeKoh = staticKohs.FirstOrDefault(koh => koh.IsActive(MmDateTime.Now));

            return activeKoh;
        }

        private List<IStaticKoh> AllStaticKoh
        {
            // Passes the same cache list to every GetWhere call.
            get { return StaticDataModel.Instance.GetWhere<IStaticKoh>(koh => true, _activeStaticKohCacheValues); }
        }

        /// <summary>
        /// Refreshes lazily when no active event is held, so while none is running each call
        /// resolves again.
        /// </summary>
        public IStaticKoh GetKoh()
        {
            if (_activeKoh == null)
            {
                RefreshActiveKoh();
            }
            return _activeKoh;
        }

        public CastleType GetKohType()
        {
            var staticKohType = GetKoh();
            return staticKohType != null ? staticKohType.Type : CastleType.None;
        }

        /// <summary>
        /// Uses the snapshot's world name. Without a snapshot it returns an empty string while an
        /// event runs, otherwise the TIME_EXPIRED string.
        /// </summary>
        public string GetCastleWorldName()
        {
            return RemoteDataModel.Instance.KohCastles != null ? RemoteDataModel.Instance.KohCastles.WorldName :
                GetActiveStaticKoh() != null ? string.Empty : "TIME_EXPIRED";
        }
    }
}
