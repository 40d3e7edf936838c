/*
 * Logs the player in with a server request, then runs a fixed chain of startup loading steps
 * inside a coroutine, and finally reports that startup is complete. Execute retains the command so
 * it outlives its own call, and PreloadAssets releases it once the last step has finished. Each
 * step receives a completion callback. The coroutine dispatches a progress signal, runs the step,
 * and then polls a local flag that the callback clears, so each step starts only after the
 * previous one has called back. While the steps run, the asset loader is switched to synchronous
 * mode with its own concurrency limit, and it is restored at the end. A failed login outside
 * production shows a server picker, which retries the login.
 */
namespace Assets.scripts.mastermind.hol.main.controller {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Assets.scripts.mastermind.hol.chat;
    using Assets.scripts.mastermind.hol.common;
    using Assets.scripts.mastermind.hol.gamecenter;
    using Assets.scripts.mastermind.hol.popups;
    using Assets.scripts.mastermind.hol.tutorial;
    using Assets.scripts.mastermind.hol.util;
    using Assets.scripts.mastermind.hol.worldmap_castle.models;
    using global::mastermind.core.util;
    using global::mastermind.gamedata.models.common;
    using global::mastermind.gamedata.util;
    using global::mastermind.hol.battle;
    using global::mastermind.hol.common;
    using global::mastermind.hol.gamedata.models;
    using global::mastermind.hol.gamedata.models.battle;
    using global::mastermind.hol.gamedata.models.chat;
    using global::mastermind.hol.gamedata.models.common;
    using global::mastermind.hol.gamedata.models.dungeon;
    using global::mastermind.hol.gamedata.models.hero;
    using global::mastermind.hol.gamedata.models.leaderboard.view;
    using global::mastermind.hol.gamedata.models.localization;
    using global::mastermind.hol.gamedata.models.notifications;
    using global::mastermind.hol.gamedata.models.property;
    using global::mastermind.hol.gamedata.net;
    using global::mastermind.hol.local_notifications;
    using global::mastermind.hol.main;
    using global::mastermind.hol.net;
    using global::mastermind.hol.util;
    using strange.extensions.command.impl;
    using UnityEngine;

    public class LoginAndStartCommand : Command {

        [Inject("RootSceneManager")]
        public ISceneManager RootSceneManager {
            get;
            set;
        }

        [Inject("ContentSceneManager")]
        public ISceneManager ContentSceneManager {
            get;
            set;
        }

        [Inject("WorldSceneManager")]
        public ISceneManager WorldSceneManager {
            get;
            set;
        }

        [Inject]
        public IAssetLoader AssetLoader {
            get;
            set;
        }

        [Inject]
        public IRemoteDataModel RemoteDataModel {
            get;
            set;
        }

        [Inject]
        public IPopupManager PopupManager {
            get;
            set;
        }

        [Inject]
        public StartupCompleteSignal StartupCompleteSignal {
            get;
            set;
        }

        [Inject]
        public ITutorialController TutorialController {
            get;
            set;
        }

        [Inject]
        public LoadingProgressSignal LoadingProgressSignal {
            get;
            set;
        }

        [Inject]
        public IStaticDataModel StaticDataModel {
            get;
            set;
        }

        [Inject]
        public LoginGameCenterSignal LoginGameCenterSignal {
            get;
            set;
        }

        [Inject]
        public IMMThirdPartyLoginManager GameCenterManager {
            get;
            set;
        }

		[Inject]
		public TownPopulatePlayerHeroesSignal TownPopulatePlayerHeroesSignal {
			get;
			set;
		}

        [Inject]
        public IRemoteCastleModel RemoteCastleModel {
            get;
            set;
        }

		public override void Execute() {
			// Keeps the command alive after Execute returns, because login and loading finish
			// asynchronously; the matching Release is the last statement of PreloadAssets.
			this.Retain();
			this.LoadingProgressSignal.Dispatch(LoadingSequence.SERVER_LOGIN);

			ProfilingUtil.MarkServer(ProfilingMetric.StartupLoad, "Player login start");
            ProfilingUtil.MarkMemoryUsageServer(ProfilingMetric.StartupLoad, "Player login start");

			// The result comes back later through OnPlayerLoginComplete, which is also the
			// callback that the server picker retry reuses.
			new PlayerLoginServerCommand(OnPlayerLoginComplete).StartRequest();
		}

        /// <summary>
        /// On failure in production this simply returns. In other environments it shows the server
        /// picker, whose OK retries the login with this same callback, so the pick-and-retry cycle
        /// can repeat until a login succeeds.
        /// </summary>
        private void OnPlayerLoginComplete(bool success, List<IRemoteModel> serverResultObjects, FlashInfo flashInfo) {
            if (!success) {
                if (!AppSettings.Instance.IsProdEnv()) {
                    ThreadHelper.Instance.StartCoroutine(this.WaitAndPickServer());
                }
                return;
            }

            ProfilingUtil.MarkServer(ProfilingMetric.StartupLoad, "Player login complete");

            if (StaticGameProp.RequestLocalNotifications) {
                LocalNotificationManager.RequestLocalNotificationSettings();
            }

            LoginGameCenterSignal.Dispatch();
            // The loading chain runs as a coroutine on ThreadHelper, one frame at a time, rather
            // than inside this callback.
            ThreadHelper.Instance.StartCoroutine(this.PreloadAssets());
        }

        private IEnumerator PreloadAssets() {
            // Set before any step runs, because the VFX and SFX steps add instances to this pool.
            HolResourcePool.Instance.Container = MainContext.AppPoolContainer;

            InAppNotificationManager.Initialize();

            // Shared between the coroutine and the callback closure. It is set true before each
            // step and cleared by the step's callback. A step that calls back synchronously, such
            // as PrecacheData, has already cleared it, so the wait loop exits at once.
            var bLoading = false;
            Action onLoadComplete = () => {
                bLoading = false;
            };

            // Loads run synchronously during startup with the sync concurrency limit; both
            // settings are switched back after the loop.
            global::mastermind.hol.common.AssetLoader.UseAsync = false;
            global::mastermind.hol.common.AssetLoader.MaxConcurrentLoadRequests = StaticGameProp.SyncMaxConcurrentAssetLoads;

            // Each entry pairs the progress stage to report with the step to run. COMPLETE maps to
            // CompleteStartup, which fires StartupCompleteSignal.
            var loadingSteps = new PairList<LoadingSequence, Action<Action>> {
				{ LoadingSequence.LOAD_UIVFX, this.PreloadUiVfx },
				{ LoadingSequence.LOAD_UISFX, this.PreloadUiSfx },
				{ LoadingSequence.LOAD_SCENES, this.PreloadScenes },
				{ LoadingSequence.LOAD_ATLASES, this.PreloadAtlases },
				{ LoadingSequence.LOAD_PRECACHE, this.PrecacheData },
				{ LoadingSequence.LOAD_HEROES, this.PreloadHeroes },
				{ LoadingSequence.COMPLETE, this.CompleteStartup },
			};

            foreach (var kv in loadingSteps) {
                LoadingProgressSignal.Dispatch(kv.Key);
                // Yields one frame after the progress dispatch so the new stage can show before
                // the step starts work that may block.
                yield return null;

                bLoading = true;
                kv.Value(onLoadComplete);

                // Waits here, frame by frame, until the step's callback runs. A step that never
                // calls back leaves the coroutine here and the command retained.
                while (bLoading) {
                    yield return null;
                }
            }

            global::mastermind.hol.common.AssetLoader.UseAsync = true;
            global::mastermind.hol.common.AssetLoader.MaxConcurrentLoadRequests = StaticGameProp.AsyncMaxConcurrentAssetLoads;

            this.Release();
        }

		/// <summary>
		/// Unloads the loader scene, initializes runtime services, configures the rating prompt
		/// when enabled, and dispatches StartupCompleteSignal. It then calls back synchronously so
		/// PreloadAssets can restore async loading and release the command.
		/// </summary>
		private void CompleteStartup(Action callback) {
			this.LoadingProgressSignal.Dispatch(LoadingSequence.FINAL);

            {
                // Unload the loader scene
                this.RootSceneManager.UnloadScene("loader", false);
            }

            {
                // From this point on, lookups that have no localization are recorded.
                LocalizationModel.Instance.RecordLocalizationMisses = true;
                MainEventManager.Initialize();
                ChatNotificationProxy.Instance.Initialize(ChatManager.Instance);
                RemoteCastleModel.Initialize();
                GooglePlayAchievementManager.Instance.Initialize();
            }

            if (StaticGameProp.AppiraterEnabled) {
                MMBridge.Instance.ConfigAppirater(
                    StaticGameProp.AppiraterAppId.ToString(),
                    StaticGameProp.AppiraterDaysUntilPrompt,
                    StaticGameProp.AppiraterUsesUntilPrompt,
                    StaticGameProp.AppiraterTimeBeforeReminding,
                    StaticGameProp.AppiraterAlwaysShow);
            }

            this.StartupCompleteSignal.Dispatch();

			ProfilingUtil.MarkMemoryUsageServer(ProfilingMetric.StartupLoad, "Startup complete");
            ProfilingUtil.CompleteServer(ProfilingMetric.StartupLoad, "Startup complete", "default");

			callback();
		}
		
		private IEnumerator WaitAndPickServer() {
			// Waits one second before showing the picker after a failed login.
			yield return new WaitForSeconds(1.0f);

            var popup = PopupManager.LoadPopup<ServerPickerPopupView>(Popups.ServerPicker, false);
            // A listener is added to each picker loaded, and each failed login loads a new one.
            popup.OkTappedSignal.AddListener(this.OnServerPickerPopupTapped);
        }

		private void OnServerPickerPopupTapped() {
			PopupManager.DismissAllPopups();
			// Dismisses all popups first, then retries the login with the same completion handler.
			new PlayerLoginServerCommand(OnPlayerLoginComplete).StartRequest();
		}

		private void PrecacheData(Action callback) {
			ProfilingUtil.MarkServer(ProfilingMetric.StartupLoad, "Precache data");

			// Both return values are ignored, so these calls count only for the work they do when
			// run here. The callback is invoked synchronously at the end.
			StaticDataModel.GetWhere<IStaticWorldLocation>(x => true);

            StaticDungeon.GetUniqueActiveLimitedDungeons();

            ProfilingUtil.MarkMemoryUsageServer(ProfilingMetric.StartupLoad, "Precache data  complete");
			ProfilingUtil.MarkServer(ProfilingMetric.StartupLoad, "Precache data complete");
			callback();
		}

        private void PreloadUiVfx(Action callback) {
            ProfilingUtil.MarkServer(ProfilingMetric.StartupLoad, "Preload ui vfx start");
			
            // Every emitter path of each listed visual effect goes into the resource pool.
            var vfxIds = new List<int> {
                StaticGameProp.RewardDuplicateFx,
				StaticGameProp.RewardOpenCrateFx,
			};

            var vfx = StaticDataModel.GetWhereIdIn<IStaticVisualFx>(vfxIds);
            var emitters = new List<string>();

            foreach (var v in vfx) {
                foreach (var e in v.Emitters) {
                    emitters.Add(e);
                }
            }

            // The callback runs whatever success reports, so a failed pool load does not stop
            // startup.
            HolResourcePool.Instance.AddAssetInstances(emitters, (success, numCached) => {
                ProfilingUtil.MarkMemoryUsageServer(ProfilingMetric.StartupLoad, "Preload ui vfx complete");
                ProfilingUtil.MarkServer(ProfilingMetric.StartupLoad, "Preload ui vfx complete");

				callback();
			});
		}

        private void PreloadUiSfx(Action callback) {
            ProfilingUtil.MarkServer(ProfilingMetric.StartupLoad, "Preload ui sfx start");

			var sfxIds = new List<int> {
				// General UI
				StaticGameProp.TabTapSfx,
				StaticGameProp.RewardDuplicateSfx,
				StaticGameProp.RewardOpenCrateSfx,
				// Buttons
				StaticGameProp.ButtonTapSfx,
				StaticGameProp.ErrorSfx,
				StaticGameProp.NavTapSfx,
				StaticGameProp.InventoryGridTapSfx,
			};

            // Each source path of every listed sound is collected for pooling.
            var sfx = StaticDataModel.GetWhereIdIn<IStaticSoundFx>(sfxIds);
            var sources = new List<string>();

            foreach (var s in sfx) {
                foreach (var o in s.Sources) {
                    sources.Add(o);
                }
            }

            // As with the VFX step, the callback ignores success.
            HolResourcePool.Instance.AddAssetInstances(sources, (success, numCached) => {
                ProfilingUtil.MarkMemoryUsageServer(ProfilingMetric.StartupLoad, "Preload ui sfx complete");
                ProfilingUtil.MarkServer(ProfilingMetric.StartupLoad, "Preload ui sfx complete");

                callback();
            });
        }

        private void PreloadHeroes(Action callback) {
            ProfilingUtil.MarkServer(ProfilingMetric.StartupLoad, "Preload hero chars start");

            {
                // Create player heroes
                this.WorldSceneManager.LoadLevel("town", delegate(GameObject gameObject) {
                    TownPopulatePlayerHeroesSignal.Dispatch(this.RemoteDataModel.PlayerHeroList.Heroes,
                        () => {
                            ProfilingUtil.MarkMemoryUsageServer(ProfilingMetric.StartupLoad, "Preload hero chars complete");
                            ProfilingUtil.MarkServer(ProfilingMetric.StartupLoad, "Preload hero chars complete");
                            callback();
                        });
                });
            }
        }

        private void PreloadScenes(Action callback) {
            ProfilingUtil.MarkServer(ProfilingMetric.StartupLoad, "Preload scenes start");

			// These root scenes are always preloaded.
			var preloadList = new List<String> {
				"nav", "battle"
			};

            // Entries with a false flag are skipped. For example, a player below PvpMinLevel does
            // not get "fight" preloaded, and a player outside a guild does not get "guild".
            var contentPreloadList = new PairList<String, bool> {
                { "home", true },
                { "heroes", true },
                { "store", true },
                { "guild", this.RemoteDataModel.Player.IsGuildMember },
                { "events", true },
                { "fight", this.RemoteDataModel.Player.Level >= StaticGameProp.PvpMinLevel },
            };

            var worldPreloadList = new PairList<String, bool> {
                { "town", true },
                { "worldmap", true },
                { "worldmap_harvester", this.RemoteDataModel.Player.Level >= StaticGameProp.HarvesterMinLevel },
                { Scenes.WORLDMAP_LIMITED, this.RemoteDataModel.Player.Level >= StaticGameProp.LimitedPveMinLevel },
                { Scenes.WORLDMAP_RAIDBOSS, this.RemoteDataModel.Player.Level >= StaticGameProp.RaidBossMinLevel },
                { Scenes.WORLDMAP_CASTLE, false },
                { Scenes.WORLDMAP_PERSONALBOSS, false },
			};

			var contentPreloadListFiltered = contentPreloadList.Where(x => x.Value).Select(x => x.Key).ToList();
			var worldPreloadListFiltered = worldPreloadList.Where(x => x.Value).Select(x => x.Key).ToList();

            // The three managers preload in sequence, root, then content, then world, and the
            // step's callback fires only after the world batch is done.
            this.RootSceneManager.PreloadLevels(preloadList, delegate {
                this.ContentSceneManager.PreloadLevels(contentPreloadListFiltered, delegate {
                    this.WorldSceneManager.PreloadLevels(worldPreloadListFiltered, delegate {
                        ProfilingUtil.MarkMemoryUsageServer(ProfilingMetric.StartupLoad, "Preload scenes complete");
                        ProfilingUtil.MarkServer(ProfilingMetric.StartupLoad, "Preload scenes complete");
                        callback();
                    });
                });
            });
		}
		
		/// <summary>
		/// Gathers one sprite for each distinct atlas among the skill and equipment icons of every
		/// hero's equipment. If two icons share an atlas, only the first is kept, so each atlas
		/// loads once.
		/// </summary>
		private void PreloadAtlases(Action callback) {
			ProfilingUtil.MarkServer(ProfilingMetric.StartupLoad, "Preload atlases start");

			var preloadList = new List<string>();
			var atlasList = new List<String>();

            foreach (var hero in RemoteDataModel.PlayerHeroList.Heroes) {
                foreach (var equipment in RemoteDataModel.PlayerEquipmentForHero(hero.StaticId)) {
                    var skillIcon = equipment.GetActivatableSkill().StaticSkill.Icon;
                    if (skillIcon != null) {
                        var atlasName = AssetLoader.AtlasForSprite(skillIcon);
                        if (atlasName != null && !atlasList.Contains(atlasName)) {
                            preloadList.Add(skillIcon);
                            atlasList.Add(atlasName);
                        }
                    }
                    if (equipment.StaticEquipment != null) {
                        var equipmentIcon = equipment.StaticEquipment.Icon;
                        if (equipmentIcon != null) {
                            var atlasName = AssetLoader.AtlasForSprite(equipmentIcon);
                            if (atlasName != null && !atlasList.Contains(atlasName)) {
                                preloadList.Add(equipmentIcon);
                                atlasList.Add(atlasName);
                            }
                        }
                    }
                }
            }

            // With nothing to load, no load callback would ever run, so the step calls back
            // immediately.
            if (preloadList.Count == 0) {
				ProfilingUtil.MarkServer(ProfilingMetric.StartupLoad, string.Format("Preload {0} atlases complete", preloadList.Count));
				callback();
                return;
            }

            // Counts finished atlas loads. With three sprites, the step's callback fires on the
            // third completion, whatever order the loads finish in.
            int loaded = 0;
            foreach (var spriteName in preloadList) {
                AtlasLoader.Instance.LoadAtlasForSprite(spriteName, delegate(UIAtlas atlas) {
                    loaded++;
                    if (loaded == preloadList.Count) {
						ProfilingUtil.MarkMemoryUsageServer(ProfilingMetric.StartupLoad, "Preload atlases complete");
						ProfilingUtil.MarkServer(ProfilingMetric.StartupLoad, string.Format("Preload {0} atlases complete", preloadList.Count));	
						callback();
					}
                });
            }
		}
    }
}
