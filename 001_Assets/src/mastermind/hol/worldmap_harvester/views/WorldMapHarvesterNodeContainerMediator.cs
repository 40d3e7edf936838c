/*
 * Places harvester nodes on the world map for the player's own (PvE) harvesters and for the PvP
 * battle list. It reads both from the remote data model and requests either one when it is absent.
 * Saved mine-key-to-location ids in user settings keep each node where it was, and any harvester
 * without a valid saved spot gets a random free location. Update polls the refresh times: the
 * list's own time, and for PvE also the earliest end time of an active harvester. Once a time
 * passes, it re-requests the data, with dispatched flags preventing repeat requests. It also
 * remembers which harvester a claim was sent for, plays floating text and a VFX at that node when
 * the claim succeeds, and hides the detail overlays whenever a popup or overlay loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Plugins.mastermind.core.util;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.settings.model;
using Assets.scripts.mastermind.hol.worldmap.common;
using mastermind.core.util;
using mastermind.gamedata.models.common;
using mastermind.gamedata.models.harvester;
using mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.loot;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.main;
using mastermind.UI;
using UnityEngine;

namespace mastermind.hol.worldmap_harvester.views
{
    public class WorldMapHarvesterNodeContainerMediator : WorldMapMediator
    {
        [Inject] public WorldMapHarvesterNodeContainerView View { get; set; }
        [Inject] public IRemoteDataModel RemoteDataModel { get; set; }
        [Inject] public ClaimHarvesterRewardsSignal ClaimHarvesterRewardsSignal { get; set; }
        [Inject] public ClaimHarvesterRewardsSuccess ClaimHarvesterRewardsSuccess { get; set; }
        [Inject] public WorldMapHarvesterStartedSignal WorldMapHarvesterStartedSignal { get; set; }
        [Inject] public GetHarvestersSignal GetHarvestersSignal { get; set; }
        [Inject] public GetHarvesterBattleListSignal GetHarvesterBattleListSignal { get; set; }
        [Inject] public GetHarvesterBattleListSuccessSignal GetHarvesterBattleListSuccessSignal { get; set; }
        [Inject] public ReloadHarvesterNodeSignal ReloadHarvesterNodeSignal { get; set; }
        [Inject] public ReloadAllHarvesterNodesSignal ReloadAllHarvesterNodesSignal { get; set; }
        [Inject] public PlayUiVfxSignal PlayUiVfxSignal { get; set; }
        [Inject] public RefreshHarvesterSignal RefreshHarvesterSignal { get; set; }
        [Inject] public IPopupManager PopupManager { get; set; }
        [Inject(WorldMapContext.WorldMapElement.WorldMapPopupManager)] public IPopupManager WorldPopupManager { get; set; }
        [Inject] public WorldMapShowPlayerHarvesterViewSignal WorldMapShowPlayerHarvesterViewSignal { get; set; }
        [Inject] public WorldMapShowPvpHarvesterViewSignal WorldMapShowPvpHarvesterViewSignal { get; set; }

        /// <summary>
        /// Every listener added here is removed in OnRemove, so the two lists must stay in step.
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();
            WorldMapHarvesterStartedSignal.AddListener(PopulateMines);
            ReloadHarvesterNodeSignal.AddListener(RefreshHarvester);
            ReloadAllHarvesterNodesSignal.AddListener(OnGetHarvesters);
            GetHarvesterBattleListSuccessSignal.AddListener(OnGetBattleHarvesters);
            ClaimHarvesterRewardsSignal.AddListener(SetClaimHarvesterUniqueId);
            ClaimHarvesterRewardsSuccess.AddListener(OnClaimHarvesterRewardsSuccess);
            PopupManager.PopupLoaded += OnPopupLoaded;
            PopupManager.OverlayLoaded += OnPopupLoaded;
        }

        public override void OnRemove()
        {
            WorldMapHarvesterStartedSignal.RemoveListener(PopulateMines);
            ReloadHarvesterNodeSignal.RemoveListener(RefreshHarvester);
            ReloadAllHarvesterNodesSignal.RemoveListener(OnGetHarvesters);
            GetHarvesterBattleListSuccessSignal.RemoveListener(OnGetBattleHarvesters);
            ClaimHarvesterRewardsSignal.RemoveListener(SetClaimHarvesterUniqueId);
            ClaimHarvesterRewardsSuccess.RemoveListener(OnClaimHarvesterRewardsSuccess);
            PopupManager.PopupLoaded -= OnPopupLoaded;
            PopupManager.OverlayLoaded -= OnPopupLoaded;
            base.OnRemove();
        }

        protected override GameObject ViewGameObject
        {
            get { return View.gameObject; }
        }

        /// <summary>
        /// For each list, uses cached data or dispatches a fetch. Setting the flag stops Update
        /// from sending a second fetch before the data arrives.
        /// </summary>
        private void PopulateMines()
        {
            if (RemoteDataModel.PlayerHarvesterList != null)
            {
                PopulatePlayerHarvesters(false);
            }
            else
            {
                _harvesterSignalDispatched = true;
                GetHarvestersSignal.Dispatch();
            }

            if (RemoteDataModel.PlayerHarvesterPvpMatchList != null)
            {
                PopulatePvpHarvesters(false);
            }
            else
            {
                _battleListSignalDispatched = true;
                GetHarvesterBattleListSignal.Dispatch(false);
            }
        }

        private void OnGetHarvesters()
        {
            PopulatePlayerHarvesters(true);
        }

        /// <summary>
        /// The argument is ignored; the whole PvE set is rebuilt without tweening.
        /// </summary>
        private void RefreshHarvester(PlayerHarvester playerHarvester)
        {
            PopulatePlayerHarvesters(false);
        }

        private void PopulatePlayerHarvesters(bool tween)
        {
            if (RemoteDataModel.PlayerHarvesterList != null &&
                RemoteDataModel.PlayerHarvesterList.Harvesters != null)
            {
                // Starts from the list's refresh time. The UpdateHarvesterRefreshTime callback can
                // lower it to the earliest active end time, and nextRefreshTime keeps the original
                // value for the log.
                _harvesterNextRefreshTime = RemoteDataModel.PlayerHarvesterList.NextRefreshTime;
                
                var nextRefreshTime = _harvesterNextRefreshTime;
                // Clearing the flag lets Update request again once the new refresh time passes.
                _harvesterSignalDispatched = false;
                
                var harvesters = RemoteDataModel.PlayerHarvesterList.Harvesters;

                // Ignore the stolen harvesters.
                harvesters = harvesters.Where(harvester => harvester.State != HarvesterState.STOLEN).ToList(); 

                // The returned map replaces the saved locations, so harvesters that were not
                // placed drop out of settings.
                var list = new List<IPlayerHarvester>(harvesters.Cast<IPlayerHarvester>());
                UserSettings.Instance.Settings.HarvesterMineLocations = PopulateHarvesters(
                    list,
                    _harvesterNextRefreshTime,
                    UserSettings.Instance.Settings.HarvesterMineLocations, UpdateHarvesterRefreshTime, false, tween);

                Logger.Log("harvester auto refresh time: {0} harvester expected refresh time {1}", nextRefreshTime, _harvesterNextRefreshTime);
            }
        }

        private void PopulatePvpHarvesters(bool tween)
        {
            if (RemoteDataModel.PlayerHarvesterPvpMatchList != null &&
                RemoteDataModel.PlayerHarvesterPvpMatchList.HarvesterBattleList != null)
            {
                _battleListNextRefreshTime = RemoteDataModel.PlayerHarvesterPvpMatchList.BattleListNextRefreshTime;

                _battleListSignalDispatched = false;

                var battleList = RemoteDataModel.PlayerHarvesterPvpMatchList.HarvesterBattleList;

                var list = new List<IPlayerHarvester>(battleList.Cast<IPlayerHarvester>());
                UserSettings.Instance.Settings.BattleMineLocations = PopulateHarvesters(
                    list,
                    _battleListNextRefreshTime,
                    UserSettings.Instance.Settings.BattleMineLocations, null, true, tween);
            }
        }

        /// <summary>
        /// Rebuilds only while nextRefreshTime is still in the future. Otherwise it keeps the
        /// existing nodes and returns savedLocations unchanged, leaving Update to trigger a fetch.
        /// The first pass restores saved spots, without a tween, before any random picks, so random
        /// picks cannot take a saved spot.
        /// </summary>
        private Dictionary<string, int> PopulateHarvesters(List<IPlayerHarvester> harvesters, int nextRefreshTime, Dictionary<string, int> savedLocations, OnCreateHarvesterNode onCreateHarvesterNode, bool isPvp, bool tween)
        {
            if (nextRefreshTime > MmDateTime.Now.SecondsSinceEpoch())
            {
                View.ResetHarvesterNodes(isPvp, tween);

                var newLocations = new Dictionary<string, int>();
                foreach (var playerHarvester in harvesters)
                {
                    var key = playerHarvester.MineKey();
                    // A saved id whose static location no longer resolves falls through to the
                    // random pass.
                    if (savedLocations.ContainsKey(key))
                    {
                        var staticLocation = StaticDataModel.Instance.Get<IStaticWorldLocation>(savedLocations[key]);
                        if (staticLocation != null)
                        {
                            newLocations[key] = staticLocation.Id;

                            View.CreateHarvesterNode(playerHarvester, staticLocation, false);

                            var nextPlayerHarvester = playerHarvester as PlayerHarvester;
                            if (onCreateHarvesterNode != null && nextPlayerHarvester != null)
                            {
                                onCreateHarvesterNode(nextPlayerHarvester);
                            }
                        }
                    }
                }

                foreach (var playerHarvester in harvesters)
                {
                    var key = playerHarvester.MineKey();
                    // Harvesters already placed in the first pass are skipped. A harvester with no
                    // free location is left off the map.
                    if (!newLocations.ContainsKey(key))
                    {
                        //Find a new map location randomly.
                        var staticLocation = GetWorldMapLocation(playerHarvester, newLocations);
                        if (staticLocation == null)
                        {
                            continue;
                        }

                        newLocations[key] = staticLocation.Id;

                        View.CreateHarvesterNode(playerHarvester, staticLocation, tween);

                        var nextPlayerHarvester = playerHarvester as PlayerHarvester;
                        if (onCreateHarvesterNode != null && nextPlayerHarvester != null)
                        {
                            onCreateHarvesterNode(nextPlayerHarvester);
                        }
                    }
                }

                return newLocations;
            }

            Logger.Log("Skip populate harvester: {0}, expecting a refresh. nextRefreshTime: {1} now: {2} harvester count: {3}", isPvp ? "Pvp" : "Pve", nextRefreshTime, MmDateTime.Now, harvesters.Count);

            return savedLocations;
        }

        /// <summary>
        /// Shuffles the indexes and returns the first location whose id is not already used. Id 0
        /// is accepted even when it is taken. For example, with ids [5, 8, 9] where 5 and 9 are
        /// used, it returns 8. It returns null when every location is taken or the list is empty.
        /// </summary>
        private IStaticWorldLocation GetWorldMapLocation(IPlayerHarvester playerHarvester, Dictionary<string, int> newLocations)
        {
            IStaticWorldLocation newLocation = null;

            var staticLocations = playerHarvester.WorldLocations;
            IList<int> randomLocations = Enumerable.Range(0, staticLocations.Count).ToList();
            ListUtil.Shuffle(ref randomLocations);

            foreach (var randomIndex in randomLocations)
            {
                var staticLocation = staticLocations[randomIndex];
                if (!newLocations.Values.Contains(staticLocation.Id) || staticLocation.Id == 0)
                {
                    newLocation = staticLocation;
                    break;
                }
            }

            return newLocation;
        }

        /// <summary>
        /// Only ACTIVE harvesters count, and Math.Min keeps the earliest time. For example, a list
        /// time of 1000 with end times of 800 and 900 gives 800.
        /// </summary>
        private void UpdateHarvesterRefreshTime(PlayerHarvester playerHarvester)
        {
            if (playerHarvester.State == HarvesterState.ACTIVE)
            {
                _harvesterNextRefreshTime = Math.Min(_harvesterNextRefreshTime, playerHarvester.EndTime.UnixTime);
            }
        }

        private void OnGetBattleHarvesters()
        {
            PopulatePvpHarvesters(true);
        }

        /// <summary>
        /// Set by ClaimHarvesterRewardsSignal. OnClaimHarvesterRewardsSuccess reads it, so the
        /// claim must be recorded before success arrives.
        /// </summary>
        private PlayerHarvester _claimPlayerHarvester = null;

        private void SetClaimHarvesterUniqueId(PlayerHarvester playerHarvester)
        {
            _claimPlayerHarvester = playerHarvester;
        }

        private void OnClaimHarvesterRewardsSuccess(List<CurrencyEarned> currencyEarnedList, List<ItemEarned> itemsEarnedList)
        {
            var harvesterMineLocations = UserSettings.Instance.Settings.HarvesterMineLocations;

            // find the map location
            var mineLocation = StaticDataModel.Instance.Get<IStaticWorldLocation>(harvesterMineLocations[_claimPlayerHarvester.MineKey()]).Position;

            // convert map location to worldspace
            var harvesterNodeWorldPosition = MMVector3.ToVector3(mineLocation);
            // The position goes from world space through the map camera's viewport to the UI
            // camera's world space, and z is zeroed to sit on the UI plane.
            var harvesterNodeViewportCoords = View.MapCamera.WorldToViewportPoint(harvesterNodeWorldPosition);

            // convert to UI space for floating text and VFX to spawn in the correct location
            var harvesterNodeScreenPosition = View.UiCamera.ViewportToWorldPoint(harvesterNodeViewportCoords);
            harvesterNodeScreenPosition.z = 0f;

            if (currencyEarnedList != null && currencyEarnedList.Any())
            {
                // Only the first currency entry gets floating text.
                var currency = currencyEarnedList[0];
                FloatyTextManager.CreateFloatyText(currency.CurrencyType, currency.Amount, harvesterNodeScreenPosition);
            }

            if (itemsEarnedList != null && itemsEarnedList.Any())
            {
                // Item quantities are summed and shown with the first item's icon. The text is
                // green when the total is zero or more and red otherwise.
                var amount = itemsEarnedList.Sum(item => item.Quantity);
                var icon = itemsEarnedList.First().StaticItem.DisplayIcon;
                var color = amount >= 0 ? "content_label_green" : "content_label_red";
                FloatyTextManager.CreateFloatyText(FloatyTextType.UI_ItemRewards, NumberFormatter.Format(amount), color, icon, harvesterNodeScreenPosition);
            }

            var vfxList = new List<UIFxConfig>
            {
                new UIFxConfig
                {
                    // The start and destination are the same point, so the effect stays on the
                    // node. Only the first entry of ClaimSfx and of ClaimVfx is used.
                    Duration = StaticGameProp.HarvesterClaimVfxDurationSeconds,          
                    StaticSfxId = _claimPlayerHarvester.StaticHarvester.ClaimSfx.FirstOrDefault(),
                    ScreenPositionStart = harvesterNodeScreenPosition,
                    ScreenPositionDestination = harvesterNodeScreenPosition
                }
            };

            PlayUiVfxSignal.Dispatch(_claimPlayerHarvester.StaticHarvester.ClaimVfx.FirstOrDefault(),vfxList);
        }

        /// <summary>
        /// Refresh times are in Unix seconds. A value of 0 means not yet known and turns off
        /// polling for that list.
        /// </summary>
        private int _harvesterNextRefreshTime = 0;
        private bool _harvesterSignalDispatched = false;
        private int _battleListNextRefreshTime = 0;
        private bool _battleListSignalDispatched = false;

        private void Update()
        {
            // Checked every frame. Each list is re-requested at most once until its populate
            // method clears the flag.
            double now = MmDateTime.Now.SecondsSinceEpoch();

            if (!_harvesterSignalDispatched && _harvesterNextRefreshTime > 0 && now > _harvesterNextRefreshTime)
            {
                Logger.Log("Dispatch refresh harvesters");
                _harvesterSignalDispatched = true;
                GetHarvestersSignal.Dispatch();
            }

            if (!_battleListSignalDispatched && _battleListNextRefreshTime > 0 && now > _battleListNextRefreshTime)
            {
                Logger.Log("Dispatch refresh pvp harvesters");
                _battleListSignalDispatched = true;
                GetHarvesterBattleListSignal.Dispatch(false);
            }
        }

        private void OnPopupLoaded(GameObject popup)
        {
            // Sends empty harvester instances on both show signals and hides both detail overlays
            // on the world-map popup manager.
            WorldMapShowPlayerHarvesterViewSignal.Dispatch(new PlayerHarvester());
            WorldMapShowPvpHarvesterViewSignal.Dispatch(new PlayerHarvesterBattleListItem());
            WorldPopupManager.HideOverlay<WorldMapHarvesterDetailsView>();
            WorldPopupManager.HideOverlay<WorldMapHarvesterBattleDetailsView>();
        }
    }
}
