/*
 * For a character that is not the player, finds the matching battle monster, adds its soft
 * currency and crate loot to DungeonModel, then animates the rewards. Crates and coins each run in
 * a coroutine on ThreadHelper.Instance and dispatch PlayUiVfxSignal once per projectile. Each
 * projectile has three stages: a spawn from the character to a random nearby point, a ping-pong
 * bob, and a flight to the matching HUD icon. The flight stage's completion callback plays a hit
 * effect and sound at the icon and updates BattleHudView. GetRewards must run first, since it
 * fills softCurrency and coinVfxCount.
 */
using System;
using System.Collections.Generic;

using mastermind.core.util;
using mastermind.gamedata.util;
using mastermind.hol.battle;
using mastermind.hol.battle.model;
using mastermind.hol.battle.view;
using mastermind.hol.battlesim;
using mastermind.hol.battlesim.model;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.config;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.loot;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.main;


using strange.extensions.command.impl;

using UnityEngine;
using System.Collections;

namespace mastermind.UI
{
    public class MonsterRewardsVfxCommand : Command
    {
        [Inject]
        public IBattleCharacter Character { get; set; }

        [Inject]
        public PlayUiVfxSignal PlayUiVfxSignal { get; set; }

        [Inject(BattleElement.BattleHudView)]
        public BattleHudView BattleHudView { get; set; }

        [Inject]
        public IDungeonModel DungeonModel { get; set; }

        [Inject]
        public BattleRunner BattleRunner { get; set; }

        /// <summary>
        /// Both are filled by GetRewards and read by Execute; the coin count is a configured
        /// projectile count, not an amount of currency.
        /// </summary>
        private int coinVfxCount;
        private long softCurrency;
        /// <summary>
        /// Bob stage tuning: amplitude is the upward offset of each ping-pong leg, and frequency is
        /// passed as Speed, which UIFxCommand turns into legs of 1/1.5, about 0.67 seconds.
        /// </summary>
        private UITweener.Method bobMethod = UITweener.Method.EaseInOut;
        private float bobAmplitude = .05f;
        private float bobFrequency = 1.5f;

        /// <summary>
        /// Chest bob tuning, currently the same values as the coin bob.
        /// </summary>
        private UITweener.Method bobChestMethod = UITweener.Method.EaseInOut;
        private float bobChestAmplitude = .05f;
        private float bobChestFrequency = 1.5f;

        public override void Execute()
        {
            // Nothing is animated or recorded for the player's own character.
            if (!Character.IsPlayer)
            {
                List<PlayerLoot> cratesEarned = GetRewards();

                if (cratesEarned.Count > 0)
                {
                    // Commands are not MonoBehaviours, so the coroutines are hosted on
                    // ThreadHelper.Instance and keep running after Execute returns.
                    ThreadHelper.Instance.StartCoroutine(SpawnCrates(cratesEarned));
                }

                if (softCurrency > 0)
                {
                    ThreadHelper.Instance.StartCoroutine(SpawnCoins(coinVfxCount));
                }
            }
        }
        
        private IEnumerator SpawnCrates(List<PlayerLoot> cratesEarned)
        {
            foreach (PlayerLoot crate in cratesEarned)
            {
                // The fx id and config list match UIFxCommand's injected StaticVisualFxId and
                // UIFxConfigList; the fx id follows the crate's rarity.
                PlayUiVfxSignal.Dispatch(GetRewardFx(crate), new List<UIFxConfig>
                    {
                        CreateChestConfig(),
                        ChestBobConfig(),
                        ChestFlyConfig(crate),
                    });

                // The wait also follows the last crate, which only delays the end of the
                // coroutine.
                yield return new WaitForSeconds(StaticGameProp.EarnChestMultiDelaySeconds);
            }
        }

        /// <summary>
        /// Projects a world position through the main camera to screen pixels, then back into world
        /// space through the camera that draws the UI Vfx layer, with z flattened to 0. The result
        /// is a position in the UI camera's world space, which suits tweens whose worldSpace is
        /// set.
        /// </summary>
        private Vector3 GetPositionInScreenSpace(MMVector3 characterPosition)
        {
            Vector3 characterPos = MMVector3.ToVector3(characterPosition);
            Vector3 characterPosNGUI = Camera.main.WorldToScreenPoint(characterPos);
            Vector3 characterPosNGUIWorld = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UI Vfx")).ScreenToWorldPoint(characterPosNGUI);
            characterPosNGUIWorld.z = 0;
            return characterPosNGUIWorld;
        }

        private IEnumerator SpawnCoins(int count)
        {
            int coinsSpawned = 0;

            while (coinsSpawned < count)
            {
                // Every coin uses the same fx and stages; only the random spawn offset differs.
                PlayUiVfxSignal.Dispatch(StaticGameProp.EarnGoldFx, new List<UIFxConfig>
                    {
                        CreateCoinConfig(),
                        GoldBobConfig(),
                        CoinFlyConfig()
                    });
                
                coinsSpawned++;
                yield return new WaitForSeconds(StaticGameProp.SecondsBetweenGoldProj);
            }
        }

        private List<PlayerLoot> GetRewards()
        {
            var c = Character.BattleHeroConfig;
            var cratesEarned = new List<PlayerLoot>();
            
            // A missing monster returns an empty list and adds nothing to DungeonModel.
            PlayerBattleMonster monster = DungeonModel.GameMode.GetPlayerBattleMonsterById(BattleRunner.CurrentBattleIndex, c.UniqueId);
            if (monster != null)
            {
                var lootMultiplier = DungeonModel.GameMode.LootMultiplier;
                
                // The cast applies to the reward value before the multiply; for example a reward
                // of 20 with multiplier 2 adds 40.
                softCurrency += (long)monster.StaticMonster.SoftCurrencyReward.Value * lootMultiplier;
                coinVfxCount = StaticGameProp.EarnGoldProjPerGold;

                if (monster.Loot != null)
                {
                    foreach (PlayerLoot loot in monster.Loot)
                    {
                        if (loot.LootType == LootType.SoftCurrency)
                        {
                            softCurrency += loot.Quantity;
                            // A soft currency drop replaces the per-gold projectile count with the
                            // per-chest count.
                            coinVfxCount = StaticGameProp.EarnGoldProjPerChest;
                        }
                        else if (loot.LootType == LootType.Chest)
                        {
                            // Chest and SpawnedChest loot are treated the same: each is queued for
                            // animation and recorded in DungeonModel.CratesEarned right away.
                            cratesEarned.Add(loot);
                            DungeonModel.CratesEarned.Add(loot);
                        }
						else if (loot.LootType == LootType.SpawnedChest)
						{
							cratesEarned.Add(loot);
							DungeonModel.CratesEarned.Add(loot);
						}
                    }
                }
                
                // Totals are recorded before any animation, so the HUD refresh in CoinHitEffect
                // already sees this reward.
                DungeonModel.SoftCurrencyEarned += softCurrency;
            }
            
            return cratesEarned;
        }

        private int GetRewardFx(PlayerLoot loot)
        {
            int fx = 0;

            // Rarities not listed fall to the Common effect, and Mythical reuses the Legendary
            // effect with a warning; GetRewardHitFx and GetRewardHitSfx map rarity the same way.
            var rarity = PlayerLoot.RarityForPlayerLoot(loot);
            switch (rarity)
            {
                default:
                case RarityType.Common:
                    fx = StaticGameProp.EarnChestCommonFx;
                    break;
                case RarityType.Uncommon:
                    fx = StaticGameProp.EarnChestUncommonFx;
                    break;
                case RarityType.Rare:
                    fx = StaticGameProp.EarnChestRareFx;
                    break;
                case RarityType.Epic:
                    fx = StaticGameProp.EarnChestEpicFx;
                    break;
                case RarityType.Legendary:
                    fx = StaticGameProp.EarnChestLegendaryFx;
                    break;
                case RarityType.Mythical:
                    fx = StaticGameProp.EarnChestLegendaryFx;
                    Logger.Warn("Using Mythical Chest Fx");
                    break;
            }

            return fx;
        }

        private int GetRewardHitFx(PlayerLoot loot)
        {
            int fx = 0;

            var rarity = PlayerLoot.RarityForPlayerLoot(loot);
            switch (rarity)
            {
                default:
                case RarityType.Common:
                    fx = StaticGameProp.EarnChestCommonHitFx;
                    break;
                case RarityType.Uncommon:
                    fx = StaticGameProp.EarnChestUncommonHitFx;
                    break;
                case RarityType.Rare:
                    fx = StaticGameProp.EarnChestRareHitFx;
                    break;
                case RarityType.Epic:
                    fx = StaticGameProp.EarnChestEpicHitFx;
                    break;
                case RarityType.Legendary:
                    fx = StaticGameProp.EarnChestLegendaryHitFx;
                    break;
                case RarityType.Mythical:
                    fx = StaticGameProp.EarnChestLegendaryHitFx;
                    Logger.Warn("Using Mythical Chest Fx");
                    break;
            }

            return fx;
        }

        private int GetRewardHitSfx(PlayerLoot loot)
        {
            int fx = 0;

            var rarity = PlayerLoot.RarityForPlayerLoot(loot);
            switch (rarity)
            {
                default:
                case RarityType.Common:
                    fx = StaticGameProp.EarnChestCommonHitSfx;
                    break;
                case RarityType.Uncommon:
                    fx = StaticGameProp.EarnChestUncommonHitSfx;
                    break;
                case RarityType.Rare:
                    fx = StaticGameProp.EarnChestRareHitSfx;
                    break;
                case RarityType.Epic:
                    fx = StaticGameProp.EarnChestEpicHitSfx;
                    break;
                case RarityType.Legendary:
                    fx = StaticGameProp.EarnChestLegendaryHitSfx;
                    break;
                case RarityType.Mythical:
                    fx = StaticGameProp.EarnChestLegendaryHitSfx;
                    Logger.Warn("Using Mythical Chest Sfx");
                    break;
            }

            return fx;
        }

        private UIFxConfig CreateChestConfig()
        {
            UIFxConfig config = new UIFxConfig();

            config.ScreenPositionStart = GetPositionInScreenSpace(Character.Position);

            config.Method = UITweener.Method.EaseOut;
            config.Speed = StaticGameProp.EarnChestSpawnSpeed;
            // Each axis is offset by up to EarnChestSpawnRange either way; UIFxCommand turns this
            // distance and Speed into the spawn stage's duration.
            Vector3 spawnRange = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), 0) * StaticGameProp.EarnChestSpawnRange;
            config.ScreenPositionDestination = config.ScreenPositionStart + spawnRange;
            return config;
        }

        private UIFxConfig ChestBobConfig()
        {
            UIFxConfig config = new UIFxConfig();

            // For a ping-pong stage the destination is an offset, not a position: UIFxCommand adds
            // it to where the chest is when the stage starts.
            config.ScreenPositionDestination = new Vector3(0, bobChestAmplitude, 0);
            config.Style = UITweener.Style.PingPong;
            config.SteeperCurves = false;
            config.Method = bobChestMethod;
            config.Speed = bobChestFrequency;
            // Bobbing lasts this long and is ended by UIFxCommand's timer rather than by the
            // tween.
            config.Duration = StaticGameProp.EarnChestBobDurationSeconds;
            return config;
        }

        private PlayerLootUIFxConfig ChestFlyConfig(PlayerLoot playerLoot)
        {
            PlayerLootUIFxConfig config = new PlayerLootUIFxConfig(playerLoot);

            Transform crateIcon = BattleHudView.CrateIcon;
            // Without a crate icon the chest flies to the world origin.
            config.ScreenPositionDestination = crateIcon != null ? crateIcon.position : new Vector3();

            config.Method = UITweener.Method.EaseIn;
            config.Speed = StaticGameProp.EarnProjSpeed;
            // Runs when this last stage ends, through UIFxCommand's Cleanup; CoinFlyConfig wires
            // CoinHitEffect the same way.
            config.CompleteVfxAction += ChestHitEffect;
            return config;
        }

        /// <summary>
        /// Recovers the loot from the PlayerLootUIFxConfig made in ChestFlyConfig to pick the
        /// rarity-based hit effect and sound at the crate icon, then adds the crate to the HUD. The
        /// Unity boolean check skips this once the HUD view is destroyed; UIFxCommand discards the
        /// returned bool.
        /// </summary>
        private bool ChestHitEffect(UIFxConfig completeFxConfig, TweenPosition tp)
        {
            if (BattleHudView)
            {
                PlayerLootUIFxConfig rewardFxConfig = completeFxConfig as PlayerLootUIFxConfig;

                if (rewardFxConfig != null && rewardFxConfig.PlayerLoot != null)
                {
                    var playerLoot = rewardFxConfig.PlayerLoot;
                    UIFxConfig hitFx = new UIFxConfig();

                    hitFx.StaticSfxId = GetRewardHitSfx(playerLoot);
                    // Start and destination are both the icon and Speed stays 0, so UIFxCommand
                    // uses Duration, 0 here, for this one-stage effect and plays StaticSfxId as it
                    // starts.
                    hitFx.ScreenPositionDestination = hitFx.ScreenPositionStart = BattleHudView.CrateIcon.position;

                    PlayUiVfxSignal.Dispatch(GetRewardHitFx(playerLoot), new List<UIFxConfig> { hitFx });

                    BattleHudView.AddCrateEarned(playerLoot);
                }
            }
        
            return true;
        }

        private UIFxConfig CreateCoinConfig()
        {
            UIFxConfig config = new UIFxConfig();

            config.ScreenPositionStart = GetPositionInScreenSpace(Character.Position);

            config.Method = UITweener.Method.EaseOut;
            config.Speed = StaticGameProp.EarnGoldSpawnSpeed;
            // Random factors span -0.1 to 0.1, a tenth of the chest spread, before scaling by
            // EarnGoldSpawnRange.
            Vector3 spawnRange = new Vector3(UnityEngine.Random.Range(-.1f, .1f), UnityEngine.Random.Range(-.1f, .1f), 0) * StaticGameProp.EarnGoldSpawnRange;
            config.ScreenPositionDestination = config.ScreenPositionStart + spawnRange;
            return config;
        }

        private UIFxConfig GoldBobConfig()
        {
            UIFxConfig config = new UIFxConfig();

            config.ScreenPositionDestination = new Vector3(0, bobAmplitude, 0);
            config.Style = UITweener.Style.PingPong;
            config.SteeperCurves = false;
            config.Method = bobMethod;
            config.Speed = bobFrequency;
            config.Duration = StaticGameProp.EarnGoldBobDurationSeconds;
            return config;
        }

        private UIFxConfig CoinFlyConfig()
        {
            UIFxConfig config = new UIFxConfig();

            config.ScreenPositionDestination = BattleHudView.SoftCurrencyIcon != null ? BattleHudView.SoftCurrencyIcon.position : new Vector3();

            config.Method = UITweener.Method.EaseIn;
            config.Speed = StaticGameProp.EarnProjSpeed;
            config.CompleteVfxAction += CoinHitEffect;
            return config;
        }

        /// <summary>
        /// Each arriving coin plays the gold hit effect and sound at the currency icon and
        /// refreshes the HUD from DungeonModel, whose total already includes the whole reward.
        /// </summary>
        private bool CoinHitEffect(UIFxConfig fxConfig, TweenPosition tp)
        {
            if (BattleHudView.SoftCurrencyIcon != null)
            {
                UIFxConfig hitFx = new UIFxConfig();
                hitFx.StaticSfxId = StaticGameProp.EarnGoldHitSfx;
                hitFx.ScreenPositionDestination = hitFx.ScreenPositionStart = BattleHudView.SoftCurrencyIcon.position;

                PlayUiVfxSignal.Dispatch(StaticGameProp.EarnGoldHitFx, new List<UIFxConfig> { hitFx });

                BattleHudView.RefreshSoftCurrencyEarned(DungeonModel);
            }
            return true;
        }

    }
}
