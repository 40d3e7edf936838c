/*
 * Plays sound effects and background music from shared static state, and checks the user's SFX or
 * BGM setting before each request. A sound ID is resolved to static sound data, one of its sources
 * is picked at random, and an audio object is acquired from the resource pool through a callback,
 * then set up and played. Battle events from the proxy passed to InitBattleProxy are routed to the
 * effect and death sound lists. Music tracks a current ID, a request counter and the active view,
 * so that pool callbacks from superseded PlayMusic calls can tell they are stale.
 */
using System;
using System.Collections.Generic;
using mastermind.hol.battle;
using mastermind.hol.battle.view;
using UnityEngine;
using mastermind.hol.battlesim.model;
using mastermind.hol.gamedata;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.battle;
using Assets.scripts.mastermind.hol.settings.model;
using mastermind.core.util;
using mastermind.hol.gamedata.models.property;
using Logger = mastermind.core.util.Logger;

namespace mastermind.hol.main
{
    public class SfxManager
    {
        /// <summary>
        /// View of the music now playing. It stays null until the pool callback delivers it, and
        /// StopMusic clears it.
        /// </summary>
        private static BattleAudioSourceView currentBgmView;
        /// <summary>
        /// Zero means no music is requested. PlayMusic ignores a request for the ID already stored
        /// here.
        /// </summary>
        private static int currentBgmId;
        /// <summary>
        /// StopMusic increments this on each call. PlayMusic captures it so a late pool callback
        /// can tell whether its request is still current.
        /// </summary>
        private static int currentBgmRequest;
        private static IBattleProxy _battleProxy;
        
        /// <summary>
        /// The previous proxy is unsubscribed first. Calling this again with the same proxy
        /// therefore leaves one subscription per event, not two.
        /// </summary>
        public static void InitBattleProxy(IBattleProxy battleProxy)
        {
            if (_battleProxy != null)
            {
                _battleProxy.OnEffectApplied -= EffectApplied;
                _battleProxy.OnEffectStarted -= EffectStarted;
                _battleProxy.OnEffectMissedOrResisted -= EffectMissedOrResisted;
                _battleProxy.OnCharacterDied -= CharacterDied;
            }
            _battleProxy = battleProxy;
            _battleProxy.OnEffectApplied += EffectApplied;
            _battleProxy.OnEffectStarted += EffectStarted;
            _battleProxy.OnEffectMissedOrResisted += EffectMissedOrResisted;
            _battleProxy.OnCharacterDied += CharacterDied;
        }

        private static IStaticSoundFx GetStaticSoundFxById(int staticSoundFxId)
        {
            return StaticDataModel.Instance.Get<IStaticSoundFx>(staticSoundFxId);
        }
        
        /// <summary>
        /// The setting is checked before the static data lookup, so no lookup happens while SFX is
        /// off.
        /// </summary>
        public static void Play(int staticSoundFxId, bool immediate = false)
        {
            if (UserSettings.Instance.Settings.SfxEnabled)
            {
                var fx = GetStaticSoundFxById(staticSoundFxId);
                Play(fx, immediate);
            }
        }
        
        public static void Play(IStaticSoundFx requestedSoundFx, bool immediate = false)
        {
            if (UserSettings.Instance.Settings.SfxEnabled)
            {
                PlaySoundFx(requestedSoundFx, immediate);
            }
        }
        
        /// <summary>
        /// Every type other than None must have an entry in SfxMapping.Lookup, because the
        /// dictionary indexer throws for an absent key.
        /// </summary>
        public static void Play(ButtonTapSfxType buttonTapSfxType, bool immediate = false)
        {
            if (!UserSettings.Instance.Settings.SfxEnabled || buttonTapSfxType == ButtonTapSfxType.None)
            {
                return;
            }
            
            // The getter runs on each call, so the ID reflects StaticGameProp at the moment the
            // button is tapped.
            var buttonTapSfxId = SfxMapping.Lookup[buttonTapSfxType]();

            // An ID of 0 means no sound is configured for this button type.
            if (buttonTapSfxId == 0)
            {
                Logger.Warn("SFX id not set for type: {0}", buttonTapSfxType);
                return;
            }
            
            var fx = GetStaticSoundFxById(buttonTapSfxId);
            PlaySoundFx(fx, immediate);
        }

        
        /// <summary>
        /// Each entry goes through PlaySoundFx separately, so each picks its own random source and
        /// pooled object. The list itself must not be null, which is why the event handlers check
        /// it first.
        /// </summary>
        public static void PlaySoundFxList(List<IStaticSoundFx> sfxList, bool immediate = false)
        {
            if (!UserSettings.Instance.Settings.SfxEnabled)
            {
                return;
            }
            
            foreach(IStaticSoundFx soundFx in sfxList)
            {
                PlaySoundFx(soundFx, immediate);
            }
        }
        
        /// <summary>
        /// When BGM is disabled this returns without stopping music that is already playing. Trace:
        /// PlayMusic(5) makes StopMusic raise the counter from 0 to 1, then stores ID 5 and
        /// captures 1. If PlayMusic(7) runs before that callback, the counter becomes 2, and the
        /// view that arrives for 5 sees 1 ≠ 2 and is stopped.
        /// </summary>
        public static void PlayMusic(int staticSoundFxId, bool immediate = false)
        {
            if (!UserSettings.Instance.Settings.BgmEnabled)
            {
                return;
            }
            
            if (currentBgmId == staticSoundFxId)
            {
                return;
            }
            
            StopMusic(immediate);
            currentBgmId = staticSoundFxId;
            // This is captured after StopMusic's increment, so only this call's callback matches
            // the counter.
            var request = currentBgmRequest;
            var fx = GetStaticSoundFxById(staticSoundFxId);
            // currentBgmView is set only when the pool callback runs. If StopMusic runs before
            // that, the view that arrives later is stopped at once.
            PlaySoundFx(fx, immediate, view =>
            {
                if (request != currentBgmRequest)
                {
                    if (view != null)
                    {
                        view.Stop(true);
                    }
                    return;
                }
                currentBgmView = view;
            });
        }
        
        /// <summary>
        /// Resetting the ID to 0 lets the next PlayMusic start even with the same ID. The increment
        /// invalidates any pool callback that is still pending.
        /// </summary>
        public static void StopMusic(bool immediate = false)
        {
            currentBgmId = 0;
            currentBgmRequest++;

            if (currentBgmView != null)
            {
                currentBgmView.Stop(immediate);
                currentBgmView = null;
            }
        }
        
        /// <summary>
        /// Returns early when the sound data or its source list is null. The int overload of
        /// Random.Range excludes its upper bound, so the index falls in [0, Count).
        /// </summary>
        private static void PlaySoundFx(IStaticSoundFx soundFx, bool immediate = false, Action<BattleAudioSourceView> callback = null)
        {
            if (soundFx == null || soundFx.Sources == null)
            {
                return;
            }
            
            var randomIndex = UnityEngine.Random.Range(0, soundFx.Sources.Count);
            
            // The pool returns the object through a callback. When that object is null, nothing
            // plays and the callback is never called, so PlayMusic leaves currentBgmView
            // unchanged.
            HolResourcePool.Instance.Acquire(soundFx.Sources[randomIndex], (audioGameObject) =>
            {
                if (audioGameObject == null)
                {
                    return;
                }

                // The object is activated before its view is fetched and played.
                audioGameObject.SetActive(true);
                
                var view = audioGameObject.GetComponent<BattleAudioSourceView>();
                if (view != null)
                {
                    // The view receives the pool and the sound data before Refresh and Play are
                    // called on it.
                    view.HolResourcePool = HolResourcePool.Instance;
                    view.StaticSoundFx = soundFx;
                    view.Refresh();
                    view.Play(immediate);
                }
                else
                {
                    Logger.Error("[SfxManager.PlaySoundFx] soundFx : `{0}` unable to get BattleAudioSourceView", soundFx.Sources[randomIndex]);
                }

                // The callback runs even when the view component is missing, so PlayMusic can
                // store a null currentBgmView.
                if (callback != null)
                {
                    callback(view);
                }
            });
        }
        
        // Event Handlers
        
        private static void CharacterDied(IBattleCharacter character)
        {
            if (character.BattleHeroConfig.DeathSfx == null)
            {
                return;
            }
            
            PlaySoundFxList(character.BattleHeroConfig.DeathSfx, false);
        }

        /// <summary>
        /// Each effect handler plays the list from the effect's static data that matches its event:
        /// impact on apply, the start list on start, and the resist/miss list on a miss or resist.
        /// </summary>
        private static void EffectApplied(LeveledEffect effect, float effectAmount)
        {
            if (effect.StaticEffect.ImpactSoundFxList == null)
            {
                return;
            }
            
            PlaySoundFxList(effect.StaticEffect.ImpactSoundFxList, false);
        }

        private static void EffectStarted(LeveledEffect effect, float effectAmount)
        {
            if (effect.StaticEffect.SoundFxList == null)
            {
                return;
            }
            
            PlaySoundFxList(effect.StaticEffect.SoundFxList, false);
        }

        private static void EffectMissedOrResisted(LeveledEffect effect)
        {
            if (effect.StaticEffect.ResistMissSoundFxList == null)
            {
                return;
            }
            
            PlaySoundFxList(effect.StaticEffect.ResistMissSoundFxList, false);
        }
    }
    
    /// <summary>
    /// The values are getters, not stored IDs, so StaticGameProp is read on every lookup rather
    /// than once when the dictionary is built. A value of 0 makes Play log a warning and skip the
    /// sound.
    /// </summary>
    internal class SfxMapping
    {
        public static readonly Dictionary<ButtonTapSfxType, Func<int>> Lookup = new Dictionary<ButtonTapSfxType, Func<int>>()
        {
            {ButtonTapSfxType.AddEnhanceMaterial, ()=>StaticGameProp.AddEnhanceMaterialSfx },
            {ButtonTapSfxType.BackButtonTap, ()=>StaticGameProp.BackButtonTapSfx},
            {ButtonTapSfxType.ButtonTap, ()=>StaticGameProp.ButtonTapSfx},
            {ButtonTapSfxType.BuyStoreItem, ()=>StaticGameProp.BuyStoreItemSfx},
            {ButtonTapSfxType.ClaimQuestChest, ()=>StaticGameProp.ClaimQuestChestSfx},
            {ButtonTapSfxType.ClaimQuestGold, ()=>StaticGameProp.ClaimQuestGoldSfx},
            {ButtonTapSfxType.CloseButtonTap, ()=>StaticGameProp.CloseButtonTapSfx},
            {ButtonTapSfxType.DungeonGoalSelect, ()=>StaticGameProp.DungeonGoalSelectSfx},
            {ButtonTapSfxType.InfoButtonTap, ()=>StaticGameProp.InfoButtonSfx},
            {ButtonTapSfxType.InvGridTap, ()=>StaticGameProp.InventoryGridTapSfx},
            {ButtonTapSfxType.MapDotTap, ()=>StaticGameProp.MapDotTapSfx},
            {ButtonTapSfxType.NavTap, ()=>StaticGameProp.NavTapSfx},
            {ButtonTapSfxType.RemoveEnhanceMaterial, ()=>StaticGameProp.RemoveEnhanceMaterialSfx},
            {ButtonTapSfxType.RewardIconTap, ()=>StaticGameProp.RewardIconSfx},
            {ButtonTapSfxType.SellItemGold, ()=>StaticGameProp.SellItemGoldSfx},
            {ButtonTapSfxType.TabTap, ()=>StaticGameProp.TabTapSfx},
            {ButtonTapSfxType.ChatButtonTap, ()=>StaticGameProp.ChatButtonTapSfx},
            {ButtonTapSfxType.DungeonActTap, ()=>StaticGameProp.DungeonActTapSfx},
            {ButtonTapSfxType.DungeonMarkerTap, ()=>StaticGameProp.DungeonMarkerTapSfx},
            {ButtonTapSfxType.HarvesterMineTap, ()=>StaticGameProp.HarvesterMineTapSfx},
            {ButtonTapSfxType.RaidBossMarkerTap, ()=>StaticGameProp.RaidBossMarkerTapSfx},
            {ButtonTapSfxType.DifficultyArrowTap, ()=>StaticGameProp.DifficultyArrowTapSfx},
        };
    }
}
