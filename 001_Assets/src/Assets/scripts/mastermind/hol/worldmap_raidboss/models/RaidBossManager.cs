using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.raidboss;
using System.ComponentModel;
using System.Linq;
using strange.extensions.signal.impl;

namespace Assets.scripts.mastermind.hol.worldmap_raidboss.models {
  class RaidBossManager : IRaidBossDungeonManager {

    private static IRaidBossDungeonManager _instance;

    private IStaticDungeon _bossDungeon;
    private bool _initialized;
    private readonly ModelValueListCache<IStaticDungeon> _cacheValues = new ModelValueListCache<IStaticDungeon>();

    public RaidBossManager() {
      OnChangedSignal = new Signal();
    }

    public static IRaidBossDungeonManager Instance {
      get { return _instance ?? (_instance = new RaidBossManager()); }
    }

    /**
     * signal dispatched when the raid boss dungeon data changes.
     */
    public Signal OnChangedSignal { get; set; }

    /**
     * This has everything needed 
     * to build raid boss list UI. Currently we only support one raid
     * boss dungeon at a time.
     */
    public IRaidBossListDisplayModel Model { get; private set; }

    /**
     * Sets up listeners to new remote data.
     * 
     * A new raid boss dungeon can be switch to display by
     * mconfig / static file changes only!
     */
    public void Activate() {
      var raidBossDungeons = StaticDataModel.Instance.GetAllActive<IStaticDungeon>(x => (int)x.Type == (int)DungeonType.RAID, _cacheValues);
      if(raidBossDungeons.Count == 0) {
        _bossDungeon = null;
        Model = null;
        Logger.Warn("No active raid boss dungeon found");
      } else {
        // Only the first active dungeon is used.
        if(raidBossDungeons.Count > 1) Logger.Warn("Multiple [{0}] active raid boss dungeons found", raidBossDungeons.Count);
        // Compared by reference, so calling Activate again with the same active dungeon keeps the
        // existing model; a new model is built only when another dungeon becomes first.
        if(_bossDungeon != raidBossDungeons[0]) {
          _bossDungeon = raidBossDungeons[0];
          Model = new RaidBossListDisplayModel(_bossDungeon);
          UpdateModelWithRemoteData();
        }
      }

      // Subscribes only once, so repeated Activate calls don't add duplicate handlers.
      if(!_initialized) {
        RemoteDataModel.Instance.RaidBossDungeonListChanged += OnRaidBossDungeonListChanged;
        _initialized = true;
      }
    }

    private void OnRaidBossDungeonListChanged(object sender = null, PropertyChangedEventArgs e = null) {
      UpdateModelWithRemoteData();
      // Dispatched after the update so listeners read the refreshed model, even when Model is
      // null.
      OnChangedSignal.Dispatch();
    }

    private void UpdateModelWithRemoteData() {
      if (Model != null && RemoteDataModel.Instance.RaidBossDungeonList != null && RemoteDataModel.Instance.RaidBossDungeonList.RaidBossDungeons != null) {
        // The entry must match this dungeon's id and be activated no earlier than its start date;
        // Find yields null when none does.
        Model.Update(RemoteDataModel.Instance.RaidBossDungeonList,
        RemoteDataModel.Instance.RaidBossDungeonList.RaidBossDungeons.Find(
          x => x.StaticId == _bossDungeon.Id && x.TimeActivated >= Model.StaticDungeon.GetStartDate(null).UnixTime));
      }
      else if (Model != null) {
        // Clears the remote part when the server list is missing.
        Model.Update(null, null);
      }
    }
  }
}
