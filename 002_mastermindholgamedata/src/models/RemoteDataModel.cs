/*
 * Keeps one process-wide copy of the player's server state and turns each batch of server results
 * into property updates plus change notifications. PopulateModel drives the flow: Place stores
 * each object and returns a part name, the names are gathered without duplicates, and Raise maps
 * each name to its event only after the whole batch is stored. Replace merges single heroes,
 * equipment, items and goals into their lists by key. The query methods at the end only read the
 * stored properties and tolerate any of them being null. The strings returned by Place, checked in
 * PopulateModel and switched on in Raise must match exactly.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Assets.Plugins.mastermind.gamedata.models.castles;
using mastermind.gamedata.models.castles;
using mastermind.gamedata.models.harvester;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.leaderboard;
using mastermind.hol.gamedata.models.net;
using mastermind.hol.gamedata.models.player;
using mastermind.hol.gamedata.models.pvp;
using mastermind.hol.gamedata.models.raidboss;

namespace mastermind.hol.gamedata.models
{
    /// <summary>
    /// The player's state the client holds. Every server response's result objects are handed
    /// to PopulateModel, which puts each in its place (a whole list replaces the held list; a
    /// single hero, equipment, item or goal replaces the entry with its id) and then raises the
    /// change event of each part that changed, once per response.
    /// </summary>
    public class RemoteDataModel : IRemoteDataModel
    {
        /// <summary>
        /// Null until Instance is first read; nothing here resets it.
        /// </summary>
        private static RemoteDataModel _instance;

        /// <summary>
        /// Creates the single instance on first access and returns that same object afterwards.
        /// </summary>
        public static RemoteDataModel Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new RemoteDataModel();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Each property holds the last object of its type that Place stored; private setters leave
        /// PopulateModel as the only writer of most of them.
        /// </summary>
        public GameMetadata GameMetadata { get; private set; }
        /// <summary>
        /// User is stored like the other parts but has no change event.
        /// </summary>
        public User User { get; private set; }
        public Player Player { get; private set; }
        public PlayerHeroList PlayerHeroList { get; private set; }
        /// <summary>
        /// Publicly settable; a direct assignment bypasses PopulateModel and so raises no event.
        /// </summary>
        public PlayerEquipmentList PlayerEquipmentList { get; set; }
        public PlayerItemList PlayerItemList { get; private set; }
        public PlayerGoalList PlayerGoalList { get; private set; }
        public PlayerDungeonList PlayerDungeonList { get; private set; }
        public PlayerPvpBattle PlayerPvpBattle { get; private set; }
        /// <summary>
        /// Changes to this list are announced through PlayerHarvesterListChanged, not through an
        /// event of its own.
        /// </summary>
        public PlayerPvpReportList PlayerPvpReportList { get; private set; }
        public PlayerChatBlockList PlayerChatBlockList { get; private set; }
        public PlayerHarvesterList PlayerHarvesterList { get; private set; }
        public PlayerHarvesterPvpMatchList PlayerHarvesterPvpMatchList { get; private set; }
        public RaidBossDungeonList RaidBossDungeonList { get; private set; }
        public PlayerRaidBossDungeon PlayerRaidBossDungeon { get; private set; }
        public Guild Guild { get; private set; }
        public GuildStore GuildStore { get; private set; }
        public GuildInfoList GuildInfoList { get; private set; }
        /// <summary>
        /// Replacing this list with one of a different Id raises PubnubChannelsChanged as well as
        /// KohCastlesChanged.
        /// </summary>
        public KohCastleList KohCastles { get; private set; }
        /// <summary>
        /// The single castle is held apart from KohCastles; storing one does not touch the list.
        /// </summary>
        public KohCastle KohCastle { get; private set; }
        public KohPlayerRewardList KohPlayerRewardList { get; private set; }
        public LeaderboardInfoList LeaderboardInfoList { get; private set; }

        /// <summary>
        /// The page of each leaderboard (by LbName) fetched last.
        /// </summary>
        public Dictionary<string, LeaderboardPage> LeaderboardPages { get; private set; }

        /// <summary>
        /// Settable so a post can be shown locally before the server's copy arrives.
        /// </summary>
        public GuildWall GuildWall { get; set; }

        /// <summary>
        /// Each event is raised from Raise with this model as sender and the part's name as
        /// PropertyName; parts with no event here, such as PlayerHeroList or User, change silently.
        /// </summary>
        public event PropertyChangedEventHandler PlayerChanged;
        public event PropertyChangedEventHandler PlayerGoalListChanged;
        public event PropertyChangedEventHandler PlayerHarvesterListChanged;
        public event PropertyChangedEventHandler RaidBossDungeonListChanged;
        public event PropertyChangedEventHandler PlayerRaidBossDungeonChanged;
        public event PropertyChangedEventHandler GuildChanged;
        public event PropertyChangedEventHandler GuildStoreChanged;
        public event PropertyChangedEventHandler GuildWallChanged;
        public event PropertyChangedEventHandler GuildInfoListChanged;
        public event PropertyChangedEventHandler KohCastlesChanged;
        public event PropertyChangedEventHandler KohCastleChanged;
        public event PropertyChangedEventHandler KohPlayerRewardListChanged;
        public event PropertyChangedEventHandler LeaderboardInfoListChanged;
        public event PropertyChangedEventHandler LeaderboardPageChanged;

        /// <summary>
        /// Raised when the channels the player belongs on may have changed: the player's guild
        /// or the running king-of-the-hill event.
        /// </summary>
        public event PropertyChangedEventHandler PubnubChannelsChanged;

        /// <summary>
        /// Puts each result object of a response in its place, then raises the change events.
        /// Objects of other types (FlashInfo, ...) are left for the command's own callback.
        /// </summary>
        public void PopulateModel(List<IRemoteModel> resultObjects)
        {
            // A null batch returns before anything is stored or raised.
            if (resultObjects == null)
            {
                return;
            }

            // Names keep first-arrival order, so events fire in the order their parts first
            // appeared in the batch.
            var changed = new List<string>();
            // The guild id and castle-list id are captured before any object is stored, to compare
            // with their values after the batch.
            string oldGuildId = Player != null ? Player.GuildId : null;
            string oldKohId = KohCastles != null ? KohCastles.Id : null;

            // Objects are stored in list order, so a later object of the same type overwrites an
            // earlier one; a whole PlayerHeroList after a single PlayerHero discards that hero
            // update.
            foreach (IRemoteModel resultObject in resultObjects)
            {
                string name = Place(resultObject);
                // Null names from unhandled types are dropped, and a name seen twice in one batch
                // is kept once.
                if (name != null && !changed.Contains(name))
                {
                    changed.Add(name);
                }
            }

            string newGuildId = Player != null ? Player.GuildId : null;
            string newKohId = KohCastles != null ? KohCastles.Id : null;
            // The channel event needs both a stored replacement and a changed id: a Player with
            // the same GuildId adds nothing, and neither does a first Player whose GuildId is null
            // when no Player was held. String != compares by value.
            if ((changed.Contains("Player") && newGuildId != oldGuildId) || (changed.Contains("KohCastles") && newKohId != oldKohId))
            {
                // Added last, so the channel event fires after every part event of the batch.
                changed.Add("PubnubChannels");
            }

            // Raising only after all objects are stored lets handlers read a consistent model. An
            // exception from a handler escapes PopulateModel and skips the remaining events,
            // though every object is already stored.
            foreach (string name in changed)
            {
                Raise(name);
            }
        }

        /// <summary>
        /// Stores one result object and returns the name of the part it changed, or null.
        /// </summary>
        private string Place(IRemoteModel resultObject)
        {
            // Each branch replaces the whole property and returns the name Raise switches on; a
            // new type needs a branch here and, if it should notify, a case in Raise.
            if (resultObject is GameMetadata) { GameMetadata = (GameMetadata)resultObject; return "GameMetadata"; }
            if (resultObject is User) { User = (User)resultObject; return "User"; }
            if (resultObject is Player) { Player = (Player)resultObject; return "Player"; }
            if (resultObject is PlayerHeroList) { PlayerHeroList = (PlayerHeroList)resultObject; return "PlayerHeroList"; }
            if (resultObject is PlayerEquipmentList) { PlayerEquipmentList = (PlayerEquipmentList)resultObject; return "PlayerEquipmentList"; }
            if (resultObject is PlayerItemList) { PlayerItemList = (PlayerItemList)resultObject; return "PlayerItemList"; }
            if (resultObject is PlayerGoalList) { PlayerGoalList = (PlayerGoalList)resultObject; return "PlayerGoalList"; }
            if (resultObject is PlayerDungeonList) { PlayerDungeonList = (PlayerDungeonList)resultObject; return "PlayerDungeonList"; }
            if (resultObject is PlayerPvpBattle) { PlayerPvpBattle = (PlayerPvpBattle)resultObject; return "PlayerPvpBattle"; }
            if (resultObject is PlayerPvpReportList) { PlayerPvpReportList = (PlayerPvpReportList)resultObject; return "PlayerPvpReportList"; }
            if (resultObject is PlayerChatBlockList) { PlayerChatBlockList = (PlayerChatBlockList)resultObject; return "PlayerChatBlockList"; }
            if (resultObject is PlayerHarvesterList) { PlayerHarvesterList = (PlayerHarvesterList)resultObject; return "PlayerHarvesterList"; }
            if (resultObject is PlayerHarvesterPvpMatchList) { PlayerHarvesterPvpMatchList = (PlayerHarvesterPvpMatchList)resultObject; return "PlayerHarvesterPvpMatchList"; }
            if (resultObject is RaidBossDungeonList) { RaidBossDungeonList = (RaidBossDungeonList)resultObject; return "RaidBossDungeonList"; }
            if (resultObject is PlayerRaidBossDungeon) { PlayerRaidBossDungeon = (PlayerRaidBossDungeon)resultObject; return "PlayerRaidBossDungeon"; }
            if (resultObject is Guild) { Guild = (Guild)resultObject; return "Guild"; }
            if (resultObject is GuildStore) { GuildStore = (GuildStore)resultObject; return "GuildStore"; }
            // A GuildWall from the server replaces any wall assigned locally through the public
            // setter; a local assignment raises no GuildWallChanged.
            if (resultObject is GuildWall) { GuildWall = (GuildWall)resultObject; return "GuildWall"; }
            if (resultObject is GuildInfoList) { GuildInfoList = (GuildInfoList)resultObject; return "GuildInfoList"; }
            // The name "KohCastles" differs from the type name and is the one PopulateModel checks
            // for the channel event.
            if (resultObject is KohCastleList) { KohCastles = (KohCastleList)resultObject; return "KohCastles"; }
            if (resultObject is KohCastle) { KohCastle = (KohCastle)resultObject; return "KohCastle"; }
            if (resultObject is KohPlayerRewardList) { KohPlayerRewardList = (KohPlayerRewardList)resultObject; return "KohPlayerRewardList"; }
            if (resultObject is LeaderboardInfoList) { LeaderboardInfoList = (LeaderboardInfoList)resultObject; return "LeaderboardInfoList"; }
            if (resultObject is LeaderboardPage)
            {
                var page = (LeaderboardPage)resultObject;
                // LeaderboardPages stays null until the first page arrives and is kept afterwards;
                // each page replaces the previous page stored for its leaderboard.
                LeaderboardPages = LeaderboardPages ?? new Dictionary<string, LeaderboardPage>();
                // Pages whose LbName is null all share the string.Empty key.
                LeaderboardPages[page.LbName ?? string.Empty] = page;
                return "LeaderboardPage";
            }

            // Single entries are merged into their list rather than replacing it, and are reported
            // under the list's name so the list's event, if any, fires.
            if (resultObject is PlayerHero)
            {
                var hero = (PlayerHero)resultObject;
                // A missing list is created so a lone entry can arrive before any full list.
                PlayerHeroList = PlayerHeroList ?? new PlayerHeroList();
                // Heroes match on UniqueId; the result is assigned back because Replace returns a
                // new list when Heroes was null.
                PlayerHeroList.Heroes = Replace(PlayerHeroList.Heroes, hero, x => x.UniqueId == hero.UniqueId);
                return "PlayerHeroList";
            }
            if (resultObject is PlayerEquipment)
            {
                var equipment = (PlayerEquipment)resultObject;
                PlayerEquipmentList = PlayerEquipmentList ?? new PlayerEquipmentList();
                PlayerEquipmentList.Equipment = Replace(PlayerEquipmentList.Equipment, equipment, x => x.UniqueId == equipment.UniqueId);
                return "PlayerEquipmentList";
            }
            if (resultObject is PlayerItem)
            {
                var item = (PlayerItem)resultObject;
                PlayerItemList = PlayerItemList ?? new PlayerItemList();
                // Items match on StaticId, so an update replaces only the first entry with that
                // static id.
                PlayerItemList.Items = Replace(PlayerItemList.Items, item, x => x.StaticId == item.StaticId);
                return "PlayerItemList";
            }
            if (resultObject is PlayerGoal)
            {
                var goal = (PlayerGoal)resultObject;
                PlayerGoalList = PlayerGoalList ?? new PlayerGoalList();
                // Goals match on StaticGoalId, one entry per static goal.
                PlayerGoalList.Goals = Replace(PlayerGoalList.Goals, goal, x => x.StaticGoalId == goal.StaticGoalId);
                return "PlayerGoalList";
            }
            // Unknown types yield null, which PopulateModel drops, so they are neither stored nor
            // announced.
            return null;
        }

        /// <summary>
        /// Overwrites the first element that same accepts, or appends when none does, changing the
        /// list in place. Example: [A(id 1), B(id 2)] with B'(id 2) becomes [A, B']; with C(id 3)
        /// it becomes [A, B', C].
        /// </summary>
        private static List<T> Replace<T>(List<T> list, T value, System.Predicate<T> same)
        {
            // A null list becomes a new one, which is why callers store the return value.
            list = list ?? new List<T>();
            int index = list.FindIndex(same);
            if (index >= 0)
            {
                list[index] = value;
            }
            else
            {
                list.Add(value);
            }
            return list;
        }

        /// <summary>
        /// Maps a part name to its event; names with no case (GameMetadata, User, PlayerHeroList,
        /// PlayerEquipmentList, PlayerItemList, PlayerDungeonList, PlayerPvpBattle,
        /// PlayerChatBlockList, PlayerHarvesterPvpMatchList) leave handler null, so nothing fires.
        /// </summary>
        private void Raise(string name)
        {
            // The event is copied to a local before the null check so the delegate that is tested
            // is the one invoked.
            PropertyChangedEventHandler handler = null;
            switch (name)
            {
                case "Player": handler = PlayerChanged; break;
                case "PlayerGoalList": handler = PlayerGoalListChanged; break;
                // PlayerHarvesterListChanged receives both "PlayerHarvesterList" and
                // "PlayerPvpReportList"; handlers tell them apart by PropertyName.
                case "PlayerHarvesterList": handler = PlayerHarvesterListChanged; break;
                // The harvester reports screen refreshes its steal reports on this event.
                case "PlayerPvpReportList": handler = PlayerHarvesterListChanged; break;
                case "RaidBossDungeonList": handler = RaidBossDungeonListChanged; break;
                case "PlayerRaidBossDungeon": handler = PlayerRaidBossDungeonChanged; break;
                case "Guild": handler = GuildChanged; break;
                case "GuildStore": handler = GuildStoreChanged; break;
                case "GuildWall": handler = GuildWallChanged; break;
                case "GuildInfoList": handler = GuildInfoListChanged; break;
                case "KohCastles": handler = KohCastlesChanged; break;
                case "KohCastle": handler = KohCastleChanged; break;
                case "KohPlayerRewardList": handler = KohPlayerRewardListChanged; break;
                case "LeaderboardInfoList": handler = LeaderboardInfoListChanged; break;
                case "LeaderboardPage": handler = LeaderboardPageChanged; break;
                case "PubnubChannels": handler = PubnubChannelsChanged; break;
            }
            if (handler != null)
            {
                // Handlers run synchronously on the caller's thread, in subscription order.
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Matches on StaticId, not UniqueId, and returns the first owned hero of that static id;
        /// null when no list is held or none matches.
        /// </summary>
        public PlayerHero GetPlayerHero(int staticHeroId)
        {
            if (PlayerHeroList == null || PlayerHeroList.Heroes == null)
            {
                return null;
            }
            return PlayerHeroList.Heroes.FirstOrDefault(x => x.StaticId == staticHeroId);
        }

        /// <summary>
        /// The owned equipment the hero wears, in slot order.
        /// </summary>
        public List<PlayerEquipment> PlayerEquipmentForHero(int staticHeroId)
        {
            var hero = GetPlayerHero(staticHeroId);
            // Never returns null: a hero that isn't owned or a missing equipment list yields an
            // empty list.
            if (hero == null || PlayerEquipmentList == null)
            {
                return new List<PlayerEquipment>();
            }
            // hero.IsEquippedOnHero is the filter handed to GetEquipments; pieces without static
            // data or slot sort as slot 0, ahead of positive slot ids, and OrderBy keeps ties in
            // list order. Example: slots 3, none, 1 sort as none, 1, 3.
            return PlayerEquipmentList.GetEquipments(hero.IsEquippedOnHero)
                .OrderBy(x => x.StaticEquipment != null && x.StaticEquipment.Slot != null ? x.StaticEquipment.Slot.Id : 0)
                .ToList();
        }

        public int PlayerQuantityForItemId(int staticItemId)
        {
            if (PlayerItemList == null || PlayerItemList.Items == null)
            {
                return 0;
            }
            // Sums every entry with that static id: entries of 5 and 2 give 7, and no entry gives
            // 0.
            return PlayerItemList.Items.Where(x => x.StaticId == staticItemId).Sum(x => x.Quantity);
        }

        /// <summary>
        /// The team power: the summed power of all the player's heroes.
        /// </summary>
        public int GetPlayerPower()
        {
            if (PlayerHeroList == null || PlayerHeroList.Heroes == null)
            {
                return 0;
            }
            // Enumerable.Sum on int is checked, so a total past int.MaxValue throws
            // OverflowException.
            return PlayerHeroList.Heroes.Sum(x => x.Power);
        }

        /// <summary>
        /// Whether any owned equipment has gained experience by enhancing.
        /// </summary>
        public bool HasEnhancedEquipment()
        {
            // False when no list is held; any piece with Xp above 0 makes it true.
            return PlayerEquipmentList != null && PlayerEquipmentList.GetEquipments().Any(x => x.Xp > 0);
        }

        /// <summary>
        /// Whether any owned equipment is the result of evolving another.
        /// </summary>
        public bool HasEvolvedEquipment()
        {
            if (PlayerEquipmentList == null)
            {
                return false;
            }
            // Collects the ids that static equipment evolves into: if row 10 has EvolveEquipmentId
            // 25, owning static id 25 counts as evolved. The set is rebuilt from all static
            // equipment on every call.
            var evolvedIds = new HashSet<int>(StaticDataModel.Instance.GetWhere<IStaticEquipment>(x => x.EvolveEquipmentId > 0, null).Select(x => x.EvolveEquipmentId));
            return PlayerEquipmentList.GetEquipments().Any(x => evolvedIds.Contains(x.StaticId));
        }

        /// <summary>
        /// The player's own membership record in their guild, or null outside a guild.
        /// </summary>
        public GuildMember GetGuildMemberInfo()
        {
            if (Guild == null || Guild.Members == null || Player == null)
            {
                return null;
            }
            // Matches the player's Id against MemberId; null when the player is absent from the
            // member list.
            return Guild.Members.FirstOrDefault(x => x.MemberId == Player.Id);
        }
    }
}
