/*
 * Keeps one personal boss dungeon from static data and a display model built from it, and keeps
 * that model in step with the player's remote dungeon data. Activate picks the first active
 * dungeon of the personal boss type. It rebuilds Model only when that dungeon object differs from
 * the last one. On its first call it subscribes to the remote change event. Each remote change
 * applies the remote data to Model, then dispatches OnChangedSignal so that listeners read the
 * updated Model.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Assets.scripts.mastermind.hol.worldmap_raidboss.models;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.raidboss;
using strange.extensions.signal.impl;

namespace Assets.scripts.mastermind.hol.worldmap_personalboss.models
{
    class PersonalbossManager : IPersonalbossManager
    {
        public static IPersonalbossManager Instance = new PersonalbossManager();

        private IStaticDungeon _bossDungeon;

        private bool _initialized;

        /// <summary>
        /// Reused on each Activate call as the cache argument of GetAllActive.
        /// </summary>
        private readonly ModelValueListCache<IStaticDungeon> _cacheValues = new ModelValueListCache<IStaticDungeon>();

        public PersonalbossManager()
        {
            OnChangedSignal = new Signal();
        }

        public Signal OnChangedSignal { get; set; }
        public IPersonalbossListDisplayModel Model { get; private set; }

        public void Activate()
        {
            var activeStaticDungeons = StaticDataModel.Instance.GetAllActive<IStaticDungeon>(x => x.Type == DungeonType.PersonalBoss, _cacheValues);

            if (activeStaticDungeons.Count == 0)
            {
                _bossDungeon = null;
                Model = null;
                Logger.Error("No active raid boss dungeon found");
            }
            else
            {
                if (activeStaticDungeons.Count > 1)
                {
                    Logger.Warn("Multiple [{0}] active personal boss dungeons found", activeStaticDungeons.Count);
                }

                // This is a reference comparison. If the same dungeon object is still active, the
                // existing Model and its state are kept.
                if (_bossDungeon != activeStaticDungeons[0])
                {
                    _bossDungeon = activeStaticDungeons[0];

                    ((StaticDungeon) _bossDungeon).Type = DungeonType.PersonalBoss;
                    Model = new PersonalbossListListDisplayModel(_bossDungeon);

                    // Fills the new model at once, so it does not wait for the next remote change
                    // event.
                    UpdateModelWithRemoteData();
                }
            }

            // Guard so that repeated Activate calls add the handler only once. The handler is
            // never removed here.
            if (!_initialized)
            {
                RemoteDataModel.Instance.PlayerRaidBossDungeonChanged += OnBossDungeonListChanged;
                _initialized = true;
            }
        }

        private void OnBossDungeonListChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateModelWithRemoteData();
            OnChangedSignal.Dispatch();
        }

        private void UpdateModelWithRemoteData()
        {
            // With no remote dungeon the model is updated with null, so it holds no stale data.
            // With no Model nothing happens.
            if (Model != null && RemoteDataModel.Instance.PlayerRaidBossDungeon != null)
            {
                Model.Update(RemoteDataModel.Instance.PlayerRaidBossDungeon);
            }
            else if (Model != null)
            {
                Model.Update(null);
            }
        }
    }
}
