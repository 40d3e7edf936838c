/*
 * Turns the game_prop rows into a name-to-text dictionary, built on first read and kept in a
 * static field until ClearCache drops it. Every public property calls Int, Float or Bool with no
 * argument. CallerMemberName supplies the property's own name, KeyFor turns it into the row name,
 * Text looks that up, and the helper parses the text with the invariant culture. Nothing is
 * converted ahead of time: each read builds the key and parses the text again. IntEntry skips the
 * name conversion for callers that already hold the exact row name.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;

namespace mastermind.hol.gamedata.models.property
{
    /// <summary>
    /// The game's tuning values, read from the game_prop table of the loaded static data. Each
    /// property reads the entry whose name is the snake case of the property name (e.g.
    /// ButtonTapSfx reads "button_tap_sfx") and parses it to its type; a missing or unreadable
    /// entry reads as the type's default value.
    /// </summary>
    public static class StaticGameProp
    {
        /// <summary>
        /// Null means not built yet or just cleared. Once set, it holds the first value seen for
        /// each row name.
        /// </summary>
        private static Dictionary<string, string> _values;

        /// <summary>
        /// Forgets the entries read so far; called when new static data is loaded.
        /// </summary>
        internal static void ClearCache()
        {
            // The next read of Values rebuilds the dictionary from whatever
            // StaticDataModel.Instance.Data holds at that moment. Without this call, properties
            // keep returning the rows read earlier.
            _values = null;
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                // If the static data or its GameProp list is still null, an empty dictionary is
                // returned but not stored. Every property then reads its default, and the next
                // read tries the build again.
                if (_values == null)
                {
                    var values = new Dictionary<string, string>();
                    HolDataModel data = StaticDataModel.Instance.Data;
                    if (data != null && data.GameProp != null)
                    {
                        foreach (StaticGamePropEntry entry in data.GameProp)
                        {
                            // Rows with a null name are skipped, and only the first row with a
                            // given name is kept, so two rows named "gravity" holding 9 and 10
                            // give 9. A null value is stored as is and later parses to the
                            // default.
                            if (entry.Name != null && !values.ContainsKey(entry.Name))
                            {
                                values.Add(entry.Name, entry.Value);
                            }
                        }
                        // Stored only after the whole list has been read, so a partly filled
                        // dictionary is never cached.
                        _values = values;
                    }
                    return values;
                }
                return _values;
            }
        }

        /// <summary>
        /// Lowercases every character and puts an underscore before each uppercase letter except
        /// the first, so "CastleWorldBottomLeftX" becomes "castle_world_bottom_left_x". Every
        /// capital starts a new word, so "ABc" becomes "a_bc", while lowercase letters and digits
        /// never start one. Renaming a property, or changing its capitals, changes the row it
        /// reads.
        /// </summary>
        internal static string KeyFor(string propertyName)
        {
            var key = new StringBuilder();
            for (int i = 0; i < propertyName.Length; i++)
            {
                char c = propertyName[i];
                if (char.IsUpper(c) && i > 0)
                {
                    key.Append('_');
                }
                key.Append(char.ToLowerInvariant(c));
            }
            return key.ToString();
        }

        /// <summary>
        /// Returns null both when no row has the derived name and when the row's value is null, and
        /// the parsers treat both cases as missing.
        /// </summary>
        private static string Text(string propertyName)
        {
            string value;
            return Values.TryGetValue(KeyFor(propertyName), out value) ? value : null;
        }

        /// <summary>
        /// Called with no argument from a property getter, so propertyName is that property's name.
        /// Passing a name explicitly would read a different row.
        /// </summary>
        private static int Int([CallerMemberName] string propertyName = null)
        {
            return ParseInt(Text(propertyName));
        }

        /// <summary>
        /// An entry read by its own name, for ids kept among the game props.
        /// </summary>
        internal static int IntEntry(string key)
        {
            string value;
            return ParseInt(Values.TryGetValue(key, out value) ? value : null);
        }

        /// <summary>
        /// Parses as a double, then casts, so fractions are cut toward zero: "2.9" gives 2, "-2.9"
        /// gives -2 and "1e3" gives 1000. Null or unparsable text, such as "abc" or "1,5", gives 0.
        /// </summary>
        private static int ParseInt(string text)
        {
            double value;
            // NumberStyles.Float with the invariant culture accepts surrounding spaces, a sign, a
            // dot as decimal separator and an exponent, whatever the device's regional settings. A
            // comma is never accepted.
            return text != null && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? (int)value : 0;
        }

        /// <summary>
        /// Uses the same parsing rules as ParseInt without the truncation, so "0.25" gives 0.25.
        /// Missing or unparsable text gives 0.
        /// </summary>
        private static float Float([CallerMemberName] string propertyName = null)
        {
            float value;
            string text = Text(propertyName);
            return text != null && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
        }

        /// <summary>
        /// Tries true or false in any letter case first, then falls back to numbers. Any nonzero
        /// number is true, so "1" and "0.5" are true and "0" is false. Other text, such as "yes",
        /// and a missing row both give false.
        /// </summary>
        private static bool Bool([CallerMemberName] string propertyName = null)
        {
            string text = Text(propertyName);
            if (text == null)
            {
                return false;
            }
            // Trimmed first, so padded text such as " true " still matches.
            text = text.Trim();
            bool value;
            double number;
            if (bool.TryParse(text, out value))
            {
                return value;
            }
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number) && number != 0;
        }

		/// <summary>
		/// Every property below is a getter that does a fresh lookup on each read: KeyFor builds a
		/// new string and the text is parsed again. Code that reads one in a tight loop pays that
		/// cost every call, and a copy kept elsewhere does not follow ClearCache.
		/// </summary>
		public static int AddEnhanceMaterialSfx { get { return Int(); } }
		/// <summary>
		/// Reads "android_fps_minimum" as a float. Only capitals split words, so Fps becomes "fps".
		/// </summary>
		public static float AndroidFpsMinimum { get { return Float(); } }
		public static float AndroidProfilerDurationSeconds { get { return Float(); } }
		public static int AndroidProfilerUpdatesPerSecond { get { return Int(); } }
		public static float AnimationCrossFadeLength { get { return Float(); } }
		/// <summary>
		/// Reads "appirater_always_show". A missing row gives false, so the row must exist for this
		/// to be true.
		/// </summary>
		public static bool AppiraterAlwaysShow { get { return Bool(); } }
		public static int AppiraterAppId { get { return Int(); } }
		public static int AppiraterDaysUntilPrompt { get { return Int(); } }
		public static bool AppiraterEnabled { get { return Bool(); } }
		/// <summary>
		/// An int, so fractional text is truncated: "2.5" reads as 2.
		/// </summary>
		public static int AppiraterTimeBeforeReminding { get { return Int(); } }
		public static int AppiraterUsesUntilPrompt { get { return Int(); } }
		public static int AsyncMaxConcurrentAssetLoads { get { return Int(); } }
		/// <summary>
		/// Shares the prefix of the property above but reads its own row,
		/// "async_max_concurrent_asset_loads_dungeon_preload". Keys match whole, never by prefix.
		/// </summary>
		public static int AsyncMaxConcurrentAssetLoadsDungeonPreload { get { return Int(); } }
		public static float AutoBattleStartDelaySeconds { get { return Float(); } }
		public static bool AutoDungeonOverlayDuringTutorial { get { return Bool(); } }
		public static int BackButtonTapSfx { get { return Int(); } }
		public static int BattleCharacterSelectedVfx { get { return Int(); } }
		public static float BattleCompleteLingerSeconds { get { return Float(); } }
		public static int BattleMusicSfx { get { return Int(); } }
		/// <summary>
		/// High and Low are two separate int rows, and nothing here checks how the two compare.
		/// </summary>
		public static int BattleTargetFrameRateHigh { get { return Int(); } }
		public static int BattleTargetFrameRateLow { get { return Int(); } }
		public static int ButtonTapSfx { get { return Int(); } }
		public static int BuyItemGoldSfx { get { return Int(); } }
		public static int BuyStoreItemSfx { get { return Int(); } }
		/// <summary>
		/// The final single capital still gets its own underscore, giving
		/// "castle_world_bottom_left_x".
		/// </summary>
		public static float CastleWorldBottomLeftX { get { return Float(); } }
		public static float CastleWorldBottomLeftZ { get { return Float(); } }
		public static float CastleWorldCameraZoomDefaultEnd { get { return Float(); } }
		public static float CastleWorldMaxZoom { get { return Float(); } }
		public static float CastleWorldMaxZoomAct { get { return Float(); } }
		/// <summary>
		/// MaxZoomAct and MaxZoomActs read different rows, "castle_world_max_zoom_act" and
		/// "castle_world_max_zoom_acts".
		/// </summary>
		public static float CastleWorldMaxZoomActs { get { return Float(); } }
		public static float CastleWorldMinZoom { get { return Float(); } }
		public static float CastleWorldMinZoomAct { get { return Float(); } }
		public static float CastleWorldMinZoomActs { get { return Float(); } }
		public static float CastleWorldTopRightX { get { return Float(); } }
		public static float CastleWorldTopRightZ { get { return Float(); } }
		public static int CharacterBlobShadowVfx { get { return Int(); } }
		public static int ChatButtonTapSfx { get { return Int(); } }
		public static bool ChatEnabled { get { return Bool(); } }
		/// <summary>
		/// Int rows such as "chat_max_message_length" read 0 when missing, and nothing here puts
		/// another default in its place.
		/// </summary>
		public static int ChatMaxMessageLength { get { return Int(); } }
		public static int ChatNumMessageHistoryPerChannel { get { return Int(); } }
		public static int ChatSecondsBetweenMessages { get { return Int(); } }
		public static int ClaimQuestChestSfx { get { return Int(); } }
		public static int ClaimQuestGoldSfx { get { return Int(); } }
		public static int CloseButtonTapSfx { get { return Int(); } }
		public static float DeathFadeSeconds { get { return Float(); } }
		public static float DeathLingerSeconds { get { return Float(); } }
		public static float DefaultFollowBattleCamZoom { get { return Float(); } }
		public static float DefaultStaticBattleCamZoom { get { return Float(); } }
		public static int DifficultyArrowTapSfx { get { return Int(); } }
		public static bool DisableGuildStore { get { return Bool(); } }
		/// <summary>
		/// DisableGuildStore is a Bool but DisableIap is an Int, so the text "true" in
		/// "disable_iap" parses as 0. That row must hold a number.
		/// </summary>
		public static int DisableIap { get { return Int(); } }
		public static bool DisableTutorial { get { return Bool(); } }
		public static float DragThresholdDelta { get { return Float(); } }
		public static int DungeonActTapSfx { get { return Int(); } }
		public static int DungeonGoalSelectSfx { get { return Int(); } }
		public static int DungeonMarkerTapSfx { get { return Int(); } }
		public static float EarnChestBobDurationSeconds { get { return Float(); } }
		public static int EarnChestCommonFx { get { return Int(); } }
		public static int EarnChestCommonHitFx { get { return Int(); } }
		public static int EarnChestCommonHitSfx { get { return Int(); } }
		public static int EarnChestEpicFx { get { return Int(); } }
		public static int EarnChestEpicHitFx { get { return Int(); } }
		public static int EarnChestEpicHitSfx { get { return Int(); } }
		public static int EarnChestLegendaryFx { get { return Int(); } }
		public static int EarnChestLegendaryHitFx { get { return Int(); } }
		public static int EarnChestLegendaryHitSfx { get { return Int(); } }
		public static float EarnChestMultiDelaySeconds { get { return Float(); } }
		public static int EarnChestRareFx { get { return Int(); } }
		public static int EarnChestRareHitFx { get { return Int(); } }
		public static int EarnChestRareHitSfx { get { return Int(); } }
		public static float EarnChestSpawnRange { get { return Float(); } }
		public static float EarnChestSpawnSpeed { get { return Float(); } }
		public static int EarnChestUncommonFx { get { return Int(); } }
		public static int EarnChestUncommonHitFx { get { return Int(); } }
		public static int EarnChestUncommonHitSfx { get { return Int(); } }
		public static float EarnGoldBobDurationSeconds { get { return Float(); } }
		public static int EarnGoldFx { get { return Int(); } }
		public static int EarnGoldHitFx { get { return Int(); } }
		public static int EarnGoldHitSfx { get { return Int(); } }
		public static int EarnGoldProjPerChest { get { return Int(); } }
		/// <summary>
		/// Reads "earn_gold_proj_per_gold", next to "earn_gold_proj_per_chest" above.
		/// </summary>
		public static int EarnGoldProjPerGold { get { return Int(); } }
		public static float EarnGoldSpawnRange { get { return Float(); } }
		public static float EarnGoldSpawnSpeed { get { return Float(); } }
		public static float EarnProjSpeed { get { return Float(); } }
		public static bool EnableBattleReplays { get { return Bool(); } }
		public static bool EnableBattleTapAutoAttack { get { return Bool(); } }
		public static bool EnableBattleTapMove { get { return Bool(); } }
		public static bool EnableKoh { get { return Bool(); } }
		public static bool EnablePersonalRaidBoss { get { return Bool(); } }
		public static bool EnableSpeedUpAutoBattle { get { return Bool(); } }
		public static bool EnableTutorialAutoDungeonLoad { get { return Bool(); } }
		public static bool EnableVip { get { return Bool(); } }
		public static int EnergyRefillCost { get { return Int(); } }
		/// <summary>
		/// Regen rates are floats, so "0.5" keeps its fraction, unlike the int refill cost above.
		/// </summary>
		public static float EnergyRegenPerMinute { get { return Float(); } }
		public static int EnhanceSuccessSfx { get { return Int(); } }
		public static float EnhancedEquipmentCostScalar { get { return Float(); } }
		public static int EquipChangeFx { get { return Int(); } }
		public static int EquipChangeSfx { get { return Int(); } }
		public static int ErrorSfx { get { return Int(); } }
		public static int EvolveSuccessSfx { get { return Int(); } }
		public static int FinalRecommendedDungeonId { get { return Int(); } }
		public static float FutureLimitedDungeonDisplayTimeHours { get { return Float(); } }
		/// <summary>
		/// A single word, so the key is just "gravity".
		/// </summary>
		public static float Gravity { get { return Float(); } }
		public static float HarvesterClaimVfxDurationSeconds { get { return Float(); } }
		public static int HarvesterMinLevel { get { return Int(); } }
		public static int HarvesterMineTapSfx { get { return Int(); } }
		public static float HarvesterWorldBottomLeftX { get { return Float(); } }
		public static float HarvesterWorldBottomLeftZ { get { return Float(); } }
		public static float HarvesterWorldCameraZoomDefaultEnd { get { return Float(); } }
		public static float HarvesterWorldCameraZoomDefaultStart { get { return Float(); } }
		public static float HarvesterWorldMaxZoom { get { return Float(); } }
		public static float HarvesterWorldMinZoom { get { return Float(); } }
		public static float HarvesterWorldTopRightX { get { return Float(); } }
		public static float HarvesterWorldTopRightZ { get { return Float(); } }
		public static float HeroSelectCamTransitionLengthSeconds { get { return Float(); } }
		public static float HeroesCamTransitionLengthSeconds { get { return Float(); } }
		public static bool HideKohIfBelowMinLevel { get { return Bool(); } }
		public static bool HidePersonalBossIfBelowMinLevel { get { return Bool(); } }
		public static float HomeCamTransitionLengthSeconds { get { return Float(); } }
		public static int InfoButtonSfx { get { return Int(); } }
		public static int InventoryGridTapSfx { get { return Int(); } }
		public static int KohCastleMinLevel { get { return Int(); } }
		public static float KohCastlesPingFrequencySeconds { get { return Float(); } }
		public static int KohEnergyRefillCost { get { return Int(); } }
		public static float KohEnergyRegenPerMinute { get { return Float(); } }
		public static float KohRewardsPingFrequencySeconds { get { return Float(); } }
		public static float LeaderboardPingFrequencySeconds { get { return Float(); } }
		public static int LimitedPveMinLevel { get { return Int(); } }
		public static float LimitedWorldBottomLeftX { get { return Float(); } }
		public static float LimitedWorldBottomLeftZ { get { return Float(); } }
		public static float LimitedWorldCameraZoomDefaultEnd { get { return Float(); } }
		public static float LimitedWorldCameraZoomDefaultStart { get { return Float(); } }
		public static float LimitedWorldMaxZoom { get { return Float(); } }
		public static float LimitedWorldMinZoom { get { return Float(); } }
		public static float LimitedWorldTopRightX { get { return Float(); } }
		public static float LimitedWorldTopRightZ { get { return Float(); } }
		public static int LocalNotificationsPerDay { get { return Int(); } }
		public static int LocalNotificationsScheduleOutDays { get { return Int(); } }
		public static bool LocalizationEnabled { get { return Bool(); } }
		public static int MapDotTapSfx { get { return Int(); } }
		public static int MaxHardCurrencySliderAmount { get { return Int(); } }
		public static int MaxLogQueueCount { get { return Int(); } }
		public static float MaxLogQueueSeconds { get { return Float(); } }
		public static int MaxNumGameCenterLinkPrompts { get { return Int(); } }
		public static int NavTapSfx { get { return Int(); } }
		public static bool PauseBattleForSkill { get { return Bool(); } }
		public static int PersonalRaidBossMinLevel { get { return Int(); } }
		public static float PinchThresholdDelta { get { return Float(); } }
		public static int PreloadPoolInstanceCap { get { return Int(); } }
		public static int PveLoseSfx { get { return Int(); } }
		public static int PveWinSfx { get { return Int(); } }
		public static float PveWorldBottomLeftX { get { return Float(); } }
		public static float PveWorldBottomLeftZ { get { return Float(); } }
		public static float PveWorldTopRightX { get { return Float(); } }
		public static float PveWorldTopRightZ { get { return Float(); } }
		public static int PvpLoseSfx { get { return Int(); } }
		public static int PvpMinLevel { get { return Int(); } }
		public static float PvpReportsPingFrequencySeconds { get { return Float(); } }
		public static int PvpWinSfx { get { return Int(); } }
		public static int RaidBossEnergyRefillCost { get { return Int(); } }
		public static float RaidBossEnergyRegenPerMinute { get { return Float(); } }
		public static int RaidBossMarkerTapSfx { get { return Int(); } }
		/// <summary>
		/// Casing decides the key. This one reads "raid_boss_min_level", while
		/// RaidbossMaxPreloadBattleCount and the Raidboss world values below read rows starting
		/// with "raidboss_".
		/// </summary>
		public static int RaidBossMinLevel { get { return Int(); } }
		public static int RaidbossMaxPreloadBattleCount { get { return Int(); } }
		public static float RaidbossWorldBottomLeftX { get { return Float(); } }
		public static float RaidbossWorldBottomLeftZ { get { return Float(); } }
		public static float RaidbossWorldCameraZoomDefaultEnd { get { return Float(); } }
		public static float RaidbossWorldCameraZoomDefaultStart { get { return Float(); } }
		public static float RaidbossWorldMaxZoom { get { return Float(); } }
		public static float RaidbossWorldMinZoom { get { return Float(); } }
		public static float RaidbossWorldTopRightX { get { return Float(); } }
		public static float RaidbossWorldTopRightZ { get { return Float(); } }
		public static int RemoveEnhanceMaterialSfx { get { return Int(); } }
		public static bool RequestLocalNotifications { get { return Bool(); } }
		/// <summary>
		/// Reads the row "reset" as an int.
		/// </summary>
		public static int Reset { get { return Int(); } }
		public static float RewardCrateDurationSeconds { get { return Float(); } }
		public static float RewardCrateFxSeconds { get { return Float(); } }
		public static float RewardCurrencyTickDurationSeconds { get { return Float(); } }
		public static float RewardDuplicateFloatyDelaySeconds { get { return Float(); } }
		public static int RewardDuplicateFx { get { return Int(); } }
		public static float RewardDuplicateFxDurationSeconds { get { return Float(); } }
		public static float RewardDuplicateSeconds { get { return Float(); } }
		public static int RewardDuplicateSfx { get { return Int(); } }
		public static int RewardIconSfx { get { return Int(); } }
		public static int RewardOpenCrateFx { get { return Int(); } }
		public static int RewardOpenCrateSfx { get { return Int(); } }
		/// <summary>
		/// An int while most time values here are floats, so "0.5" reads as 0.
		/// </summary>
		public static int SecondsBetweenGoldProj { get { return Int(); } }
		public static int SellItemGoldSfx { get { return Int(); } }
		public static int SpiritRefillCost { get { return Int(); } }
		public static float SpiritRegenPerMinute { get { return Float(); } }
		public static int StaminaRefillCost { get { return Int(); } }
		public static float StaminaRegenPerMinute { get { return Float(); } }
		public static int StartHarvesterSfx { get { return Int(); } }
		public static int SyncMaxConcurrentAssetLoads { get { return Int(); } }
		public static int TabTapSfx { get { return Int(); } }
		public static float TapAndHoldAcceleration { get { return Float(); } }
		public static float TapAndHoldDelaySeconds { get { return Float(); } }
		public static float TapAndHoldMaxSpeed { get { return Float(); } }
		public static float TapAndHoldRepeatSeconds { get { return Float(); } }
		public static float TapRadiusYards { get { return Float(); } }
		public static float TapThresholdSeconds { get { return Float(); } }
		public static int TapVfxAllySkillTarget { get { return Int(); } }
		public static int TapVfxAoe { get { return Int(); } }
		public static int TapVfxAutoAttack { get { return Int(); } }
		public static int TapVfxEnemySkillTarget { get { return Int(); } }
		public static int TapVfxGround { get { return Int(); } }
		public static int TargetAllyFx { get { return Int(); } }
		public static int TargetAllySelectedFx { get { return Int(); } }
		public static int TargetEnemyFx { get { return Int(); } }
		public static int TargetEnemySelectedFx { get { return Int(); } }
		public static float TownCameraDragThreshold { get { return Float(); } }
		/// <summary>
		/// Frame counts such as this are ints, read from "town_camera_inertia_grace_frames".
		/// </summary>
		public static int TownCameraInertiaGraceFrames { get { return Int(); } }
		public static float TownCameraInertiaHistoryDuration { get { return Float(); } }
		public static float TownCameraInertiaLength { get { return Float(); } }
		public static float TownCameraInertiaVelocityMultiplier { get { return Float(); } }
		public static float TownCameraRubberbandDurationSeconds { get { return Float(); } }
		public static float TownCameraRubberbandUnits { get { return Float(); } }
		public static float TownNodeFadeInDelay { get { return Float(); } }
		public static float TownNodeFadeInTime { get { return Float(); } }
		public static float TownNodeFadeOutTime { get { return Float(); } }
		public static int TownObjectTapSfx { get { return Int(); } }
		public static float TutorialFindTargetMaxSeconds { get { return Float(); } }
		public static int TutorialFirstDungeon { get { return Int(); } }
		public static int TutorialMaxPlayerLevel { get { return Int(); } }
		public static bool TutorialShouldResetOnVersionMismatch { get { return Bool(); } }
		/// <summary>
		/// TutorialShouldResetOnVersionMismatch is a Bool and TutorialVersion an Int. Each reads
		/// its own row, and no comparison happens here.
		/// </summary>
		public static int TutorialVersion { get { return Int(); } }
		public static int UiMusicSfx { get { return Int(); } }
		public static int UiTargetFrameRateHigh { get { return Int(); } }
		public static int UiTargetFrameRateLow { get { return Int(); } }
		public static float UpgradeWarningThreshold { get { return Float(); } }
		/// <summary>
		/// Reads "vip_xp_store_item_id" and gives 0 when the row is missing.
		/// </summary>
		public static int VipXpStoreItemId { get { return Int(); } }
		public static float WaitForCharacterDeathTimeoutSeconds { get { return Float(); } }
		public static float WorldMapAutopanVerticalOffset { get { return Float(); } }
		public static float WorldMapCameraDragThreshold { get { return Float(); } }
		public static int WorldMapCameraInertiaGraceFrames { get { return Int(); } }
		public static float WorldMapCameraInertiaHistoryDuration { get { return Float(); } }
		public static float WorldMapCameraInertiaLength { get { return Float(); } }
		public static float WorldMapCameraInertiaVelocityMultiplier { get { return Float(); } }
		public static float WorldMapCameraRubberbandDurationSeconds { get { return Float(); } }
		public static float WorldMapCameraTransitionDuration { get { return Float(); } }
		public static float WorldMapCameraZoomActDefaultEnd { get { return Float(); } }
		public static float WorldMapCameraZoomActsDefaultEnd { get { return Float(); } }
		public static float WorldMapCameraZoomMax { get { return Float(); } }
		public static float WorldMapCameraZoomMaxAct { get { return Float(); } }
		public static float WorldMapCameraZoomMaxActs { get { return Float(); } }
		public static float WorldMapCameraZoomMin { get { return Float(); } }
		public static float WorldMapCameraZoomMinAct { get { return Float(); } }
		public static float WorldMapCameraZoomMinActs { get { return Float(); } }
		/// <summary>
		/// Each world map marker kind has a pair of int rows, ending in "_intro_num_sessions" and
		/// "_intro_per_session".
		/// </summary>
		public static int WorldMapCastleIntroNumSessions { get { return Int(); } }
		public static int WorldMapCastleIntroPerSession { get { return Int(); } }
		public static float WorldMapCastleOrthographicSizeForMarker { get { return Float(); } }
		public static int WorldMapHarvesterIntroNumSessions { get { return Int(); } }
		public static int WorldMapHarvesterIntroPerSession { get { return Int(); } }
		public static float WorldMapHarvesterOrthographicSizeForMarker { get { return Float(); } }
		public static int WorldMapLimitedIntroNumSessions { get { return Int(); } }
		public static int WorldMapLimitedIntroPerSession { get { return Int(); } }
		public static float WorldMapLimitedOrthographicSizeForMarker { get { return Float(); } }
		public static float WorldMapNormalOrthographicSizeForMarker { get { return Float(); } }
		public static float WorldMapNormalRubberbandUnits { get { return Float(); } }
		public static int WorldMapRaidBossIntroNumSessions { get { return Int(); } }
		public static int WorldMapRaidBossIntroPerSession { get { return Int(); } }
		/// <summary>
		/// Reads "world_map_raidboss_orthographic_size_for_marker". As with the other Raidboss
		/// names, the lowercase b keeps "raidboss" one word.
		/// </summary>
		public static float WorldMapRaidbossOrthographicSizeForMarker { get { return Float(); } }
    }
}
