/*
 * Drives the on-screen presentation of a single battle character: animations, its HUD bar, a debug
 * text label, range and selection rings, blob shadows and sound effects. OnRegister subscribes to
 * battle-wide pause and start signals and calls Refresh, which binds to the view's character,
 * subscribes to about twenty of its signals and creates any HUD and indicator objects not yet
 * built. The character's signals then switch animations, cast and channel bars and audio lists.
 * Update repositions the HUD each frame and advances a three-stage death sequence held in float
 * timers that use float.MinValue as "not running". OnRemove unsubscribes and destroys the objects
 * it created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Assets.scripts.mastermind.hol.battle.view;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.settings.model;
using mastermind.core;
using mastermind.core.util;
using mastermind.hol.battle.model;
using mastermind.hol.battlesim.model;
using mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.animation;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.property;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace mastermind.hol.battle.view
{
    public class BattleCharacterMediator : Mediator
    {
        /// <summary>
        /// Priority passed for ordinary run, idle, cast and charge animations; Refresh starts the
        /// first idle at -1 and death uses int.MaxValue.
        /// </summary>
        private const int defaultAnimationPriority = 0;
        /// <summary>
        /// Animation id given to the death animation so OnReanimate can stop exactly that animation
        /// by id.
        /// </summary>
        private const int _deathAnimId = 666;
        private const int _pauseIdleAnimId = 777;

        [Inject]
        public IStaticDataModel GameModel { get; set; }

        [Inject]
        public BattleCharacterView View { get; set; }

        [Inject]
        public IBattleTimer BattleTimer { get; set; }

        [Inject]
        public LeaderSelectedSignal LeaderSelectedSignal { get; set; }

        [Inject]
        public LeaderUnselectedSignal LeaderUnselectedSignal { get; set; }

        [Inject]
        public BattlePausedSignal BattlePausedSignal { get; set; }

        [Inject]
        public BattleStartedSignal BattleStartedSignal { get; set; }

        [Inject]
        public CharacterDiedSignal CharacterDiedSignal { get; set; }

        [Inject]
        public LastCharacterDeathCompleteSignal LastCharacterDeathCompleteSignal { get; set; }

        [Inject]
        public AutoAttackTargetChangedSignal AutoAttackTargetChangedSignal { get; set; }

        [Inject]
        public IQualitySettingsManager QualitySettingsManager { get; set; }

        /// <summary>
        /// Taken from the view's GameObject in Refresh; Update and every animation handler assume
        /// it is set.
        /// </summary>
        private AnimationManager _animationManager;
        private GameObject _targetingSelection;
        /// <summary>
        /// The model this mediator follows; null until Refresh finds one on the view, and reset to
        /// null whenever listeners are removed, which makes Update do nothing.
        /// </summary>
        private IHolBattleCharacter battleCharacter;

        /// <summary>
        /// Death timers: each holds float.MinValue while inactive and counts up seconds from 0
        /// while its stage runs. Only one is active at a time: fall, then linger, then sink.
        /// </summary>
        private float deathAnimationStartTime = float.MinValue;
        private float deathAnimationCompleteTime = float.MinValue;
        private float deathLingerCompleteTime = float.MinValue;

        /// <summary>
        /// Whichever is non-null drives the HUD progress bar; castingSkill takes precedence over
        /// channelingSkill in PositionCharacterHudView.
        /// </summary>
        private IBattleSkill castingSkill;
        private IBattleSkill channelingSkill;

        private BattleCharacterHudView characterHudView;
        private UILabel characterLabel;
        private Transform container;

        /// <summary>
        /// Separate lists so stopping one category, such as casting, leaves channeling and per-id
        /// effect sounds playing.
        /// </summary>
        private readonly BattleAudioSourceViewList _castingAudioSourceViews = new BattleAudioSourceViewList();
        private readonly BattleAudioSourceViewList _castingCompleteAudioSourceViews = new BattleAudioSourceViewList();
        private readonly BattleAudioSourceViewList _channelingAudioSourceViews = new BattleAudioSourceViewList();
        /// <summary>
        /// Sound effects started by id from AudioSfxStartSignal; an entry lives until
        /// AudioSfxStopSignal with the same id removes it.
        /// </summary>
        private readonly Dictionary<uint, BattleAudioSourceViewList> _sfxAudioSources = new Dictionary<uint, BattleAudioSourceViewList>();
        /// <summary>
        /// Pooled blob shadow transforms, filled only when dynamic shadows are off; Update snaps
        /// them to the ground under the character each frame.
        /// </summary>
        private readonly List<Transform> _shadowVfxList = new List<Transform>();

        private GameObject _aggroRangeIndicator;
        private GameObject _autoAttackRangeIndicator;
        private GameObject _selectedIndicator;

        /// <summary>
        /// Cached debug flag read in Refresh; while false, Update hides the character label and
        /// skips building its text.
        /// </summary>
        private bool _showCharInfo;
        /// <summary>
        /// UI-layer camera found lazily in Update; cleared in Refresh and OnRemove so it is looked
        /// up again.
        /// </summary>
        private Camera _camera;

        /// <summary>
        /// Pixels kept free below the top of the UI; _clampBattleHudY is derived from it in
        /// Refresh.
        /// </summary>
        private int _clampBattleHudBuffer = 90;
        private float _clampBattleHudY;

        /// <summary>
        /// Battle-wide signals are subscribed here and only removed in OnRemove, while character
        /// signals are rebound on every Refresh.
        /// </summary>
        public override void OnRegister()
        {
            BattlePausedSignal.AddListener(OnBattlePaused);
            BattleStartedSignal.AddListener(OnBattleStarted);

            Refresh();
        }

        /// <summary>
        /// Can be called again to rebind to whatever character the view currently holds; it first
        /// unsubscribes from the previous character so handlers are never attached twice.
        /// </summary>
        public void Refresh()
        {
            RemoveBattleCharacterListeners();

            container = View.transform;
            _showCharInfo = BattleDebugSettings.Instance.Flags.Has(BattleDebugFlag.ShowCharacterInfoSimple) || BattleDebugSettings.Instance.Flags.Has(BattleDebugFlag.ShowCharacterInfoAll);
            _animationManager = View.gameObject.GetComponent<AnimationManager>();

            battleCharacter = View.HolBattleCharacter;
            // With no character, the HUD, label and indicators are not created; Update bails out
            // on the null character, and OnRemove copes with the missing objects because of its
            // null checks.
            if (battleCharacter == null)
            {
                return;
            }

            _animationManager.DebugLogStates = battleCharacter.DebugLog;
            _animationManager.CharacterName = battleCharacter.BattleCharacterID + "_" + battleCharacter.DisplayName;

            // Every animation lookup pairs the hero's character config with a key built from the
            // animation type name.
            var idleAnimation = AnimationDataModel.Instance.CharacterAnimationForType(
                battleCharacter.BattleHeroConfig.Character,
                CharacterAnimationType.Idle.ToString().TitleCaseToKey());
            // The speed is passed as a delegate, so changes to IdleAnimationSpeed are read after
            // this call rather than frozen here.
            _animationManager.PlayAnimation(idleAnimation, -1, () => battleCharacter.IdleAnimationSpeed);


            battleCharacter.animationStartSignal.AddListener(onAnimationStart);
            battleCharacter.animationStopSignal.AddListener(onAnimationStop);
            battleCharacter.AudioSfxStartSignal.AddListener(OnAudioSfxStart);
            battleCharacter.AudioSfxStopSignal.AddListener(OnAudioSfxStop);

            battleCharacter.MoveCharacterStartSignal.AddListener(onCharacterMove);
            battleCharacter.killCharacterSignal.AddListener(onCharacterKill);
            battleCharacter.idleCharacterSignal.AddListener(onCharacterIdle);
            battleCharacter.chargeCharacterSignal.AddListener(onCharacterCharge);
            battleCharacter.floatyTextSignal.AddListener(OnCharacterFloatyText);
            battleCharacter.characterTargetedSignal.AddListener(onCharacterTargeted);
            battleCharacter.characterUntargetedSignal.AddListener(onCharacterUntargeted);
            battleCharacter.CastStartCharacterSignal.AddListener(OnCharacterCastStart);
            battleCharacter.CastCompleteCharacterSignal.AddListener(OnCharacterCastComplete);
            battleCharacter.ChannelStartCharacterSignal.AddListener(OnCharacterChannelStart);
            battleCharacter.ChannelCompleteCharacterSignal.AddListener(OnCharacterChannelComplete);
            battleCharacter.OnHeroSelectedSignal.AddListener(OnHeroSelected);
            battleCharacter.OnHeroUnselectedSignal.AddListener(OnHeroUnselected);
            battleCharacter.ReanimateSignal.AddListener(OnReanimate);
            battleCharacter.OnAutoAttackTargetChanged.AddListener(OnAutoAttackTargetChanged);
            battleCharacter.RotateCharacterSignal.AddListener(OnRotateCharacterSignal);
            battleCharacter.CharacterSpawnStartSignal.AddListener(OnCharacterSpawnStart);
            battleCharacter.CharacterSpawnCompleteSignal.AddListener(OnCharacterSpawnComplete);

            // Applies the character's current facing right away instead of waiting for the next
            // rotate signal.
            OnRotateCharacterSignal(battleCharacter, battleCharacter.LookTowards, battleCharacter.RotateSpeed);

            var uiRoot = contextView.GetComponentInChildren<UIRoot>();
            // Converts screen pixels into UI-root units. Example: activeHeight 720 on a 1440-pixel
            // screen gives ratio 0.5, so width is ceil(1440 × 0.5) = 720 and _clampBattleHudY is
            // 720 × 0.5 − 90 = 270.
            float ratio = (float)uiRoot.activeHeight / Screen.height;

            var width = Mathf.Ceil(Screen.height * ratio);
            _clampBattleHudY = (width * 0.5f) - _clampBattleHudBuffer;
            
            // HUD and label are built once and survive later Refresh calls; they are parented to
            // the UI root, not to the character, so Update must move them by hand.
            if (characterHudView == null)
            {
                var battleCharacterHudPrefab = Resources.Load<GameObject>("scenes/battle/BattleCharacterHudView");
                characterHudView = NGUITools.AddChild(uiRoot.gameObject, battleCharacterHudPrefab).GetComponent<BattleCharacterHudView>();
                characterHudView.name = string.Format("{0}_BattleCharacterHudView", battleCharacter.DisplayName);

                // Places the HUD before the first Update so it does not flash at the prefab's
                // default position.
                PositionCharacterHudView(ScreenPositionVector3());
            }

            if (characterLabel == null)
            {
                var battleCharacterLabelPrefab = Resources.Load<GameObject>("scenes/battle/BattleCharacterLabel");
                characterLabel = NGUITools.AddChild(contextView.GetComponentInChildren<UIRoot>().gameObject, battleCharacterLabelPrefab).GetComponent<UILabel>();
                characterLabel.name = string.Format("{0}_BattleCharacterLabel", battleCharacter.DisplayName);
                // Starts hidden; Update turns it on only while the character-info debug flag is
                // set.
                characterLabel.gameObject.SetActive(false);
            }

            characterHudView.SetIsPlayer(battleCharacter.IsPlayer, battleCharacter.MonsterRank, battleCharacter.BattleCharacterID);

            // A character that is still spawning keeps its HUD hidden until
            // CharacterSpawnCompleteSignal fires.
            characterHudView.gameObject.SetActive(!battleCharacter.IsSpawning);

            if (battleCharacter.AutoAttackSkill != null && _autoAttackRangeIndicator == null)
            {
                // Ring radius is skill range plus the character's own radius, so it is measured
                // from the body edge rather than its centre; it is shown only when the hero is
                // selected and the debug flag is set.
                _autoAttackRangeIndicator = RenderCircle(Color.green, battleCharacter.AutoAttackSkill.Skill.StaticSkill.MaxRangeYards + battleCharacter.Radius);
                _autoAttackRangeIndicator.SetActive(false);
            }

            if (_aggroRangeIndicator == null)
            {
                // Aggro ring is always created, which is why OnHeroUnselected can call SetActive
                // on it without a null check.
                _aggroRangeIndicator = RenderCircle(Color.yellow, battleCharacter.GetPlayerAggroRadiusYards() + battleCharacter.Radius);
                _aggroRangeIndicator.SetActive(false);
            }

            InitSelectedIndicator(false);

            // Debug cylinder: one ring at the feet and one at the character's height. These are
            // not stored, so OnRemove does not destroy them individually.
            if (BattleDebugSettings.Instance.Flags.Has(BattleDebugFlag.ShowCharacterCylinder))
            {
                RenderCircle(Color.red, battleCharacter.Radius);
                RenderCircle(Color.red, battleCharacter.Radius, battleCharacter.Height);
            }

            // Red ring shown by onCharacterTargeted under the ShowAutoAttackTarget debug flag.
            if (_targetingSelection == null)
            {
                _targetingSelection = RenderCircle(Color.red, 0.5f);
                _targetingSelection.SetActive(false);
            }

            _camera = null;

            // Blob shadows stand in for dynamic shadows when those are disabled; the empty-list
            // check keeps repeated Refresh calls from adding a second set.
            if (!QualitySettingsManager.DynamicShadowsEnabled() && _shadowVfxList.Count <= 0)
            {
                InitShadowVfx();
            }
        }

        /// <summary>
        /// Must mirror the AddListener calls in Refresh one for one; a handler left out here would
        /// keep firing for a character this mediator no longer tracks.
        /// </summary>
        private void RemoveBattleCharacterListeners()
        {
            if (battleCharacter != null)
            {
                battleCharacter.animationStartSignal.RemoveListener(onAnimationStart);
                battleCharacter.animationStopSignal.RemoveListener(onAnimationStop);
                battleCharacter.AudioSfxStartSignal.RemoveListener(OnAudioSfxStart);
                battleCharacter.AudioSfxStopSignal.RemoveListener(OnAudioSfxStop);
                battleCharacter.MoveCharacterStartSignal.RemoveListener(onCharacterMove);
                battleCharacter.killCharacterSignal.RemoveListener(onCharacterKill);
                battleCharacter.idleCharacterSignal.RemoveListener(onCharacterIdle);
                battleCharacter.chargeCharacterSignal.RemoveListener(onCharacterCharge);
                battleCharacter.floatyTextSignal.RemoveListener(OnCharacterFloatyText);
                battleCharacter.characterTargetedSignal.RemoveListener(onCharacterTargeted);
                battleCharacter.characterUntargetedSignal.RemoveListener(onCharacterUntargeted);
                battleCharacter.CastStartCharacterSignal.RemoveListener(OnCharacterCastStart);
                battleCharacter.CastCompleteCharacterSignal.RemoveListener(OnCharacterCastComplete);
                battleCharacter.ChannelStartCharacterSignal.RemoveListener(OnCharacterChannelStart);
                battleCharacter.ChannelCompleteCharacterSignal.RemoveListener(OnCharacterChannelComplete);
                battleCharacter.OnHeroSelectedSignal.RemoveListener(OnHeroSelected);
                battleCharacter.OnHeroUnselectedSignal.RemoveListener(OnHeroUnselected);
                battleCharacter.ReanimateSignal.RemoveListener(OnReanimate);
                battleCharacter.OnAutoAttackTargetChanged.RemoveListener(OnAutoAttackTargetChanged);
                battleCharacter.RotateCharacterSignal.RemoveListener(OnRotateCharacterSignal);
                battleCharacter.CharacterSpawnStartSignal.RemoveListener(OnCharacterSpawnStart);
                battleCharacter.CharacterSpawnCompleteSignal.RemoveListener(OnCharacterSpawnComplete);
                // Clearing the reference makes Update stop and makes a repeated call here a no-op.
                battleCharacter = null;
            }
        }

        /// <summary>
        /// Destroys the UI and indicator objects this mediator created, since the label and HUD sit
        /// under the UI root and would not go away with the character.
        /// </summary>
        public override void OnRemove()
        {
            RemoveBattleCharacterListeners();

            if (characterLabel != null)
            {
                Destroy(characterLabel.gameObject);
            }

            if (characterHudView != null)
            {
                Destroy(characterHudView.gameObject);
            }

            if (_autoAttackRangeIndicator != null)
            {
                Destroy(_autoAttackRangeIndicator);
            }

            if (_aggroRangeIndicator != null)
            {
                Destroy(_aggroRangeIndicator);
            }

            if (_selectedIndicator != null)
            {
                Destroy(_selectedIndicator);
            }

            if (_targetingSelection != null)
            {
                Destroy(_targetingSelection);
            }

            BattlePausedSignal.RemoveListener(OnBattlePaused);
            BattleStartedSignal.RemoveListener(OnBattleStarted);
            _camera = null;
        }

        /// <summary>
        /// Viewport point (0..1 on x and y) of the spot directly above the character's head, using
        /// the main camera.
        /// </summary>
        private Vector3 ScreenPositionVector3()
        {
            return Camera.main.WorldToViewportPoint(base.gameObject.transform.position + new Vector3(0f, battleCharacter.Height, 0f));
        }

        /// <summary>
        /// Per-frame work: follow the head with the HUD and debug label, keep shadows on the
        /// ground, then advance the death timers while animation is not paused.
        /// </summary>
        void Update()
        {
            if (battleCharacter == null)
            {
                return;
            }

            if (characterHudView == null)
            {
                return;
            }

            Vector3 screenPosition = ScreenPositionVector3();
            if (_camera == null)
            {
                _camera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UI"));
            }

            // The viewport point from the scene camera is mapped into the UI camera's world space;
            // z is flattened to 0 so the UI element stays on the UI plane.
            screenPosition = _camera.ViewportToWorldPoint(screenPosition);
            screenPosition.z = 0f;

            if (_shadowVfxList.Count > 0)
            {
                foreach (var shadowVfx in _shadowVfxList)
                {
                    shadowVfx.position = MMVector3.GroundedPosition(View.transform.position);
                }
            }

            // Rebuilds the whole debug text every frame from the live model values.
            if (_showCharInfo)
            {
                characterLabel.transform.position = screenPosition;
                characterLabel.gameObject.SetActive(true);
                var stringBuilder = new StringBuilder();

                var displayPosition = new
                {
                    x = battleCharacter.Position.x,
                    z = battleCharacter.Position.z
                };
                stringBuilder.AppendFormat("{0} {1} x{2} z{3}", battleCharacter.DisplayName, battleCharacter.BattleCharacterID, displayPosition.x, displayPosition.z);

                var healthMax = battleCharacter.HealthStat();
                var manaMax = battleCharacter.ManaStat();
                stringBuilder.AppendFormat("\nHealth: {0} / {1}", battleCharacter.CurrentHealth, healthMax);
                stringBuilder.AppendFormat("\nMana: {0} / {1}", battleCharacter.CurrentMana, manaMax);

                if (BattleDebugSettings.Instance.Flags.Has(BattleDebugFlag.ShowCharacterSkills))
                {
                    foreach (IBattleSkill skill in battleCharacter.BattleSkills)
                    {
                        stringBuilder.AppendFormat("\n{0}", skill);
                    }
                }

                if (BattleDebugSettings.Instance.Flags.Has(BattleDebugFlag.ShowCharacterInfoAll))
                {
                    if (battleCharacter.AutoAttackTarget != null)
                    {
                        stringBuilder.AppendFormat("\nAutoAttackTarget: {0} {1}", battleCharacter.AutoAttackTarget.DisplayName, battleCharacter.AutoAttackTarget.BattleCharacterID);
                    }

                    if (battleCharacter.BattleAffixesModel.BattleAffixes.Any())
                    {
                        stringBuilder.Append("\nAffixes:");
                    }

                    foreach (BattleAffix affix in battleCharacter.BattleAffixesModel.BattleAffixes)
                    {
                        stringBuilder.Append("\n" + affix.Affix.StaticAffix.DisplayName);

                        // Affixes whose duration is Double.MaxValue are treated as permanent and
                        // show no countdown.
                        if (Math.Abs(affix.Affix.DurationSeconds - Double.MaxValue) > 0.0001)
                        {
                            // The cast applies to the elapsed-minus-duration difference, then the
                            // sign is flipped. Example: duration 10 and 3.4 s elapsed gives
                            // (int)(3.4 − 10) = −6, shown as 6 seconds left.
                            stringBuilder.Append(" " + (int)((BattleTimer.Now.Elapsed - affix.StartTime) - affix.Affix.DurationSeconds) * -1);
                        }
                    }
                }

                characterLabel.text = stringBuilder.ToString();
            }
            else
            {
                if (characterLabel.gameObject.activeInHierarchy)
                {
                    characterLabel.gameObject.SetActive(false);
                }
            } // if _showCharInfo

            PositionCharacterHudView(screenPosition);

            // While paused, every death timer stops counting, so the fall, linger and sink freeze
            // with the animation.
            if (!_animationManager.Paused)
            {
                // Stage 1, from onCharacterKill until the death animation completes: the character
                // above ground is moved each frame by Gravity times the elapsed death time and
                // floored at y = 0.
                if (!MathUtil.NearlyEqualf(deathAnimationStartTime, float.MinValue))
                {
                    deathAnimationStartTime += Time.smoothDeltaTime;
                    var currentPosition = View.gameObject.transform.position;

                    if (currentPosition.y > 0)
                    {
                        View.gameObject.transform.position = new Vector3(
                            currentPosition.x,
                            Math.Max(0f, currentPosition.y + StaticGameProp.Gravity * deathAnimationStartTime),
                            currentPosition.z
                        );
                    }
                }

                // Stage 2, starting when the death animation completes: the body lingers for
                // DeathLingerSeconds, then the label is hidden and the sink stage starts at 0.
                if (!MathUtil.NearlyEqualf(deathAnimationCompleteTime, float.MinValue))
                {
                    deathAnimationCompleteTime += Time.smoothDeltaTime;
                    if (deathAnimationCompleteTime > StaticGameProp.DeathLingerSeconds)
                    {
                        characterLabel.gameObject.SetActive(false);

                        deathAnimationCompleteTime = float.MinValue;
                        deathLingerCompleteTime = 0f;
                    }
                }

                // Stage 3: the body sinks linearly below ground over DeathFadeSeconds. Example:
                // height 2 at half the fade time puts y at −1.
                if (!MathUtil.NearlyEqualf(deathLingerCompleteTime, float.MinValue))
                {
                    deathLingerCompleteTime += Time.smoothDeltaTime;
                    double percent = deathLingerCompleteTime / StaticGameProp.DeathFadeSeconds;

                    if (percent < 1.0)
                    {
                        var currentPosition = View.gameObject.transform.position;
                        View.gameObject.transform.position = new Vector3(
                            currentPosition.x,
                            (float)percent * -View.HolBattleCharacter.Height,
                            currentPosition.z
                        );
                    }
                    else
                    {
                        // The sink is finished. Enemies and summoned characters hand their
                        // GameObject back to the factory, while players that were not summoned
                        // keep theirs, so OnReanimate can show them again.
                        deathLingerCompleteTime = float.MinValue;
                        if (!battleCharacter.IsPlayer || !battleCharacter.SummonedBy.IsEmpty())
                        {
                            BattleCharacterProvider.Instance.Factory.ReleaseCharacterGameObject(battleCharacter);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing while the HUD is inactive, so progress bars are not updated during spawn or
        /// after death.
        /// </summary>
        private void PositionCharacterHudView(Vector3 position)
        {
            if (characterHudView.gameObject.activeSelf)
            {
                if (characterHudView.transform.position != position)
                {
                    characterHudView.transform.position = position;
                }

                // Compares in local UI units against the limit from Refresh, so a character near
                // the top of the screen keeps its bar visible.
                if(characterHudView.transform.localPosition.y > _clampBattleHudY)
                {
                    characterHudView.transform.localPosition = new Vector3(characterHudView.transform.localPosition.x, _clampBattleHudY, characterHudView.transform.localPosition.z);
                }

                // A health maximum of zero or less skips the update and avoids dividing by it.
                if (battleCharacter.HealthStatView > 0)
                {
                    characterHudView.SetHealthPercent(battleCharacter.CurrentHealth / battleCharacter.HealthStatView);
                }

                if (castingSkill != null)
                {
                    // Fills as the cast progresses. Example: a 2 s cast with 0.5 s remaining gives
                    // 1 − 0.25 = 0.75.
                    characterHudView.SetCastingPercent((float)(1d - (castingSkill.CastTimeSecondsRemaining() / castingSkill.CastTimeSeconds())));
                }
                else if (channelingSkill != null)
                {
                    // Drains as the channel runs. Example: a 4 s channel with offset 0, started 1
                    // s ago, gives 1 − 1/4 = 0.75.
                    var percent = 1.0f - ((float)((BattleTimer.Now.Elapsed - channelingSkill.LastCastTime) / (channelingSkill.Skill.StaticSkill.ChannelingTimeSeconds - channelingSkill.ChannelDurationOffset)));
                    characterHudView.SetCastingPercent(percent);
                }
            }
        }

        /// <summary>
        /// Builds a flat ring LineRenderer in the character's local space at height y and parents
        /// it to the view, so it moves with the character. The caller decides whether it starts
        /// visible.
        /// </summary>
        private GameObject RenderCircle(Color c, float r, float y = 0f)
        {
            var myLine = new GameObject();
            var renderer = myLine.AddComponent<LineRenderer>();
            renderer.material = new Material(Shader.Find("Mobile/Particles/Additive"));
            renderer.SetColors(c, c);
            renderer.SetWidth(0.05f, 0.05f);
            renderer.useWorldSpace = false;

            var scaledRadius = r;
            const float thetaScale = 0.1f; // resolution of the circle

            int idx = 0;
            var theta2Pi = 2.0f * Mathf.PI;
            // ceil(2π / 0.1) = 63 segments, so 64 vertices; the loop bound runs one step past 2π
            // so the last point closes the ring.
            var size = Mathf.CeilToInt(theta2Pi / thetaScale);
            renderer.SetVertexCount(size + 1);
            for (var i = 0f; i <= theta2Pi + thetaScale; i += thetaScale)
            {
                float x = scaledRadius * Mathf.Cos(i);
                float z = scaledRadius * Mathf.Sin(i);
                var pos = new Vector3(x, y, z);
                renderer.SetPosition(idx, pos);
                idx++;
            }

            // container is set in Refresh before any call here, so rings always attach to the
            // view's transform.
            myLine.transform.parent = container;
            myLine.transform.localPosition = Vector3.zero;
            return myLine;
        }

        /// <summary>
        /// Pool acquisition is callback-based, so shadows may join _shadowVfxList after this method
        /// returns; a null pooled object is skipped.
        /// </summary>
        private void InitShadowVfx()
        {
            var shadowStaticVisualFx = StaticDataModel.Instance.Get<IStaticVisualFx>(StaticGameProp.CharacterBlobShadowVfx);
            if (shadowStaticVisualFx != null && shadowStaticVisualFx.Emitters != null)
            {
                foreach (var shadowStaticEmitter in shadowStaticVisualFx.Emitters)
                {
                    HolResourcePool.Instance.Acquire(shadowStaticEmitter, (GameObject vfxGameObject) =>
                    {
                        if (vfxGameObject != null)
                        {
                            var transform = vfxGameObject.transform;
                            _shadowVfxList.Add(transform);

                            vfxGameObject.SetActive(true);
                            var vfxView = vfxGameObject.GetComponent<BattleVisualFxView>();
                            vfxView.Init(shadowStaticVisualFx);
                            if (shadowStaticVisualFx.RespectCharacterRadius)
                            {
                                // Scales the effect to the character's footprint when the effect
                                // data asks for it.
                                vfxView.Radius = battleCharacter.Radius * battleCharacter.Scale;
                            }

                            vfxView.Refresh();
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Each emitter's callback overwrites _selectedIndicator, so with several emitters only the
        /// last one delivered is kept and toggled by the selection handlers.
        /// </summary>
        private void InitSelectedIndicator(bool isActive)
        {
            var selectedStaticVisualFx = StaticDataModel.Instance.Get<IStaticVisualFx>(StaticGameProp.BattleCharacterSelectedVfx);
            if (selectedStaticVisualFx != null && selectedStaticVisualFx.Emitters != null)
            {
                foreach (var staticEmitter in selectedStaticVisualFx.Emitters)
                {
                    HolResourcePool.Instance.Acquire(staticEmitter, (GameObject vfxGameObject) =>
                    {
                        if (vfxGameObject != null)
                        {
                            _selectedIndicator = vfxGameObject;
                            _selectedIndicator.transform.parent = container;
                            _selectedIndicator.transform.localPosition = Vector3.zero;

                            var vfxView = vfxGameObject.GetComponent<BattleVisualFxView>();
                            vfxView.Init(selectedStaticVisualFx);

                            if (selectedStaticVisualFx.RespectCharacterRadius)
                            {
                                vfxView.Radius = battleCharacter.Radius * battleCharacter.Scale;
                            }

                            vfxView.Refresh();

                            // The requested visibility is applied only after setup, because the
                            // object may arrive from the pool later than this call.
                            vfxGameObject.SetActive(isActive);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Returns shadows to the pool and empties the list; called on death, so the Update loop
        /// then skips them.
        /// </summary>
        private void CleanupShadowVfx()
        {
            foreach (var shadowVfx in _shadowVfxList)
            {
                HolResourcePool.Instance.Release(shadowVfx.gameObject);
            }

            _shadowVfxList.Clear();
        }

        /// <summary>
        /// Shows floating combat text based on user settings. General and damage/heal text each
        /// follow their own setting. Crit, miss and resist from a player caster use the
        /// selected-hero setting when that hero is selected and the ally setting otherwise. The
        /// same types from non-player casters are always shown.
        /// </summary>
        private void OnCharacterFloatyText(IHolBattleCharacter caster, FloatyTextType floatyTextType, string message, string mmStyle)
        {
            if (((floatyTextType == FloatyTextType.Battle && UserSettings.Instance.Settings.ShowCombatSkillText)) ||
                (floatyTextType == FloatyTextType.Battle_DamageHealNumbers && UserSettings.Instance.Settings.ShowDamageHealNumbers) ||
                (floatyTextType == FloatyTextType.Battle_Crit && UserSettings.Instance.Settings.ShowCritResistMissText && caster.IsPlayer && caster.IsSelected) ||
                (floatyTextType == FloatyTextType.Battle_Miss && UserSettings.Instance.Settings.ShowCritResistMissText && caster.IsPlayer && caster.IsSelected) ||
                (floatyTextType == FloatyTextType.Battle_Resist && UserSettings.Instance.Settings.ShowCritResistMissText && caster.IsPlayer && caster.IsSelected) ||
                (floatyTextType == FloatyTextType.Battle_Crit && UserSettings.Instance.Settings.ShowAllyCritResistMissText && caster.IsPlayer && !caster.IsSelected) ||
                (floatyTextType == FloatyTextType.Battle_Miss && UserSettings.Instance.Settings.ShowAllyCritResistMissText && caster.IsPlayer && !caster.IsSelected) ||
                (floatyTextType == FloatyTextType.Battle_Resist && UserSettings.Instance.Settings.ShowAllyCritResistMissText && caster.IsPlayer && !caster.IsSelected) ||
                (floatyTextType == FloatyTextType.Battle_Crit && !caster.IsPlayer) ||
                (floatyTextType == FloatyTextType.Battle_Miss && !caster.IsPlayer) ||
                (floatyTextType == FloatyTextType.Battle_Resist && !caster.IsPlayer)
            )
            {
                // Text spawns at the HUD's current position, above the character's head.
                Vector3? position = characterHudView.transform.position;
                FloatyTextManager.CreateFloatyText(floatyTextType, message, mmStyle, string.Empty, position);
            }
        }

        private void OnCharacterSpawnStart()
        {
            characterHudView.gameObject.SetActive(false);
        }

        private void OnCharacterSpawnComplete()
        {
            characterHudView.gameObject.SetActive(true);
        }

        private void onCharacterMove(IHolBattleCharacter holBattleCharacter, Vector3 target)
        {
            var moveAnimation = AnimationDataModel.Instance.CharacterAnimationForType(
                holBattleCharacter.BattleHeroConfig.Character,
                CharacterAnimationType.Run.ToString().TitleCaseToKey());

            // Same run animation as a charge, but the speed comes from the battle character's
            // RunAnimationSpeed without a charge multiplier.
            _animationManager.PlayAnimation(moveAnimation, defaultAnimationPriority, () => holBattleCharacter.RunAnimationSpeed);
        }

        /// <summary>
        /// Undoes onCharacterKill: shows the view, HUD and label again, stops the death animation
        /// by its id and clears all three death timers so Update stops moving the body.
        /// </summary>
        private void OnReanimate(IHolBattleCharacter holBattleCharacter)
        {
            View.gameObject.SetActive(true);
            characterHudView.gameObject.SetActive(true);
            characterLabel.gameObject.SetActive(true);

            deathLingerCompleteTime = float.MinValue;

            _animationManager.StopAnimation(_deathAnimId);
            deathAnimationCompleteTime = float.MinValue;
            deathAnimationStartTime = float.MinValue;
        }

        /// <summary>
        /// Order matters. The fall timer starts at 0 before the death animation plays, so Update
        /// begins the drop at once. The animation's completion callback then hands over to the
        /// linger stage.
        /// </summary>
        private void onCharacterKill(IHolBattleCharacter holBattleCharacter)
        {
            _targetingSelection.SetActive(false);

            var deathAnimation = AnimationDataModel.Instance.CharacterAnimationForType(
                holBattleCharacter.BattleHeroConfig.Character,
                CharacterAnimationType.Death.ToString().TitleCaseToKey());

            characterHudView.gameObject.SetActive(false);
            // Shadows, cast, channel and every per-id sound are stopped so nothing keeps playing
            // on a dead character.
            CleanupShadowVfx();

            StopAudioSources(_castingAudioSourceViews);
            StopAudioSources(_castingCompleteAudioSourceViews);
            StopAudioSources(_channelingAudioSourceViews);
            foreach (BattleAudioSourceViewList audioSourceList in _sfxAudioSources.Values)
            {
                StopAudioSources(audioSourceList);
            }

            deathAnimationStartTime = 0f;

            // Maximum priority with stopQueue true, so other requests should not replace the death
            // animation.
            _animationManager.PlayAnimation(deathAnimation, int.MaxValue, () => 1f, _deathAnimId, true, 
                () =>
                {
                    deathAnimationStartTime = float.MinValue;
                    deathAnimationCompleteTime = 0f;
                    // Only the character flagged as last to die reports that its death animation
                    // has finished, after the animation rather than at the moment of death.
                    if (battleCharacter.IsLastDeadCharacter)
                    {
                        LastCharacterDeathCompleteSignal.Dispatch(battleCharacter);
                    }
                });

            // Sent right away, before the death animation finishes.
            CharacterDiedSignal.Dispatch(battleCharacter);
        }

        private void onCharacterIdle(IHolBattleCharacter holBattleCharacter)
        {
            var idleAnimation = AnimationDataModel.Instance.CharacterAnimationForType(
                holBattleCharacter.BattleHeroConfig.Character,
                CharacterAnimationType.Idle.ToString().TitleCaseToKey());

            _animationManager.PlayAnimation(idleAnimation, defaultAnimationPriority, () => holBattleCharacter.IdleAnimationSpeed);
        }

        private void OnCharacterCastStart(IHolBattleCharacter holBattleCharacter, Vector3 target, IBattleSkill skill)
        {
            characterHudView.CastingStart(skill.Skill.StaticSkill.DisplayName);
            // Held so PositionCharacterHudView can fill the cast bar each frame until
            // OnCharacterCastComplete clears it.
            castingSkill = skill;

            var castAnim = AnimationDataModel.Instance.CharacterAnimationForType(
                holBattleCharacter.BattleHeroConfig.Character,
                CharacterAnimationType.CastLoop.ToString().TitleCaseToKey());

            // Base cast animation speed off cast time somehow
            _animationManager.PlayAnimation(castAnim, defaultAnimationPriority, () => (1f + skill.Skill.StaticSkill.AnimationSpeed) * (skill.CastTimeScalarStatView > 0f ? (1f / skill.CastTimeScalarStatView) : 1f));

            StartAudioSources(_castingAudioSourceViews, skill.Skill.StaticSkill.CastingSfx);
        }

        /// <summary>
        /// The parameter shadows the battleCharacter field; only the skill is used here.
        /// </summary>
        private void OnCharacterCastComplete(IHolBattleCharacter battleCharacter, IBattleSkill skill)
        {
            castingSkill = null;
            characterHudView.CastingComplete();

            StopAudioSources(_castingAudioSourceViews);
            // The looping casting sounds are stopped before the one-off execute sounds start, each
            // in its own list.
            StartAudioSources(_castingCompleteAudioSourceViews, skill.Skill.StaticSkill.ExecuteCastSfx);
        }

        private void OnCharacterChannelStart(IBattleSkill skill)
        {
            characterHudView.ChannelingStart(skill.Skill.StaticSkill.DisplayName);
            // Channel progress is read from the skill's LastCastTime, so no start time is stored
            // here.
            channelingSkill = skill;

            StartAudioSources(_channelingAudioSourceViews, skill.Skill.StaticSkill.ChannelingSfx);
        }

        private void OnCharacterChannelComplete(IBattleSkill obj)
        {
            channelingSkill = null;
            characterHudView.CastingComplete();

            StopAudioSources(_channelingAudioSourceViews);
        }

        private void onCharacterCharge(IHolBattleCharacter holBattleCharacter, Vector3 target, float chargeSpeed)
        {
            var chargingAnimation = AnimationDataModel.Instance.CharacterAnimationForType(
                holBattleCharacter.BattleHeroConfig.Character,
                CharacterAnimationType.Run.ToString().TitleCaseToKey());

            // Run speed is multiplied by the charge speed, so a faster charge plays the run cycle
            // faster.
            _animationManager.PlayAnimation(chargingAnimation, defaultAnimationPriority, () => holBattleCharacter.Character.RunAnimationSpeed * chargeSpeed);
        }

        private void onCharacterTargeted()
        {
            if (BattleDebugSettings.Instance.Flags.Has(BattleDebugFlag.ShowAutoAttackTarget))
            {
                _targetingSelection.SetActive(true);
            }
        }

        private void onCharacterUntargeted()
        {
            _targetingSelection.SetActive(false);
        }

        private void onAnimationStart(IHolBattleCharacter holBattleCharacter, Vector3 target, CharacterAnimationRequest animRequest)
        {
            var animation = AnimationDataModel.Instance.CharacterAnimationForType(
                holBattleCharacter.BattleHeroConfig.Character,
                animRequest.Name);

            // Requests from the model carry their own name, priority, speed and id; stopQueue
            // false leaves queued animations in place, and the id lets onAnimationStop cancel this
            // one.
            _animationManager.PlayAnimation(animation, animRequest.Priority, animRequest.AnimationSpeed, animRequest.AnimationId, stopQueue: false, completeCallback: null);
        }

        private void onAnimationStop(IHolBattleCharacter holBattleCharacter, uint animationId)
        {
            _animationManager.StopAnimation(animationId);
        }

        /// <summary>
        /// Starting an id again reuses its list, and StartAudioSources stops what that list was
        /// playing first.
        /// </summary>
        private void OnAudioSfxStart(IHolBattleCharacter holBattleCharacter, List<IStaticSoundFx> soundFxList, uint sfxId)
        {
            if (!_sfxAudioSources.ContainsKey(sfxId))
            {
                _sfxAudioSources[sfxId] = new BattleAudioSourceViewList();
            }
            StartAudioSources(_sfxAudioSources[sfxId], soundFxList);
        }

        private void OnAudioSfxStop(IHolBattleCharacter holBattleCharacter, uint sfxId)
        {
            StopAudioSources(_sfxAudioSources[sfxId]);
            _sfxAudioSources.Remove(sfxId);
        }

        /// <summary>
        /// Range rings appear only for the matching character and only under their debug flags.
        /// Animation is un-paused whatever character was selected.
        /// </summary>
        private void OnHeroSelected(IHolBattleCharacter selectedCharacter)
        {
            if (battleCharacter == selectedCharacter)
            {
                if (BattleDebugSettings.Instance.Flags.Has(BattleDebugFlag.ShowCharacterAutoAttackRange))
                {
                    if (_autoAttackRangeIndicator != null)
                    {
                        _autoAttackRangeIndicator.SetActive(true);
                    }
                }

                if (BattleDebugSettings.Instance.Flags.Has(BattleDebugFlag.ShowCharacterAggroRange))
                {
                    _aggroRangeIndicator.SetActive(true);    
                }

                if (_selectedIndicator != null)
                {
                    _selectedIndicator.SetActive(true);
                }
            }

            _animationManager.UnPause();
        }

        private void OnHeroUnselected(IHolBattleCharacter selectedCharacter)
        {
            if (battleCharacter == selectedCharacter)
            {
                if (_autoAttackRangeIndicator != null)
                {
                    _autoAttackRangeIndicator.SetActive(false);
                }

                _aggroRangeIndicator.SetActive(false);

                if (_selectedIndicator != null)
                {
                    _selectedIndicator.SetActive(false);
                }

                // The leader-unselected signal is sent only when this mediator's own character is
                // unselected.
                LeaderUnselectedSignal.Dispatch(selectedCharacter);
            }
        }

        private void OnAutoAttackTargetChanged(IHolBattleCharacter character)
        {
            AutoAttackTargetChangedSignal.Dispatch(character);
        }

        /// <summary>
        /// The model sends the facing target and speed; the view performs the turn.
        /// </summary>
        private void OnRotateCharacterSignal(IHolBattleCharacter character, Vector3 arg2, float rotateSpeed)
        {
            View.RotateTowards(arg2, rotateSpeed);
        }

        private void OnBattlePaused()
        {
            _animationManager.Pause();
        }

        private void OnBattleStarted()
        {
            _animationManager.UnPause();
        }

        /// <summary>
        /// When sound is on, stops the list's current sources and then requests one randomly chosen
        /// source per sound entry. Entries with no sources are skipped. Objects arrive via pool
        /// callbacks, and one that arrives after the list was marked Stopped goes straight back to
        /// the pool instead of playing.
        /// </summary>
        private static void StartAudioSources(BattleAudioSourceViewList audioSourceList, List<IStaticSoundFx> sfxList)
        {
            if (UserSettings.Instance.Settings.SfxEnabled)
            {
                StopAudioSources(audioSourceList);

                if (sfxList != null)
                {
                    audioSourceList.Stopped = false;

                    foreach (IStaticSoundFx staticSoundFx in sfxList)
                    {
                        if (staticSoundFx.Sources == null)
                        {
                            continue;
                        }
                        // Random.Range with integer bounds excludes the upper bound, so the index
                        // is always a valid position in Sources.
                        var randomIndex = UnityEngine.Random.Range(0, staticSoundFx.Sources.Count);
                        HolResourcePool.Instance.Acquire(staticSoundFx.Sources[randomIndex], (GameObject audioGameObject) =>
                        {
                            if (audioGameObject != null)
                            {
                                if (!audioSourceList.Stopped)
                                {
                                    audioGameObject.SetActive(true);
                                    var audioView = audioGameObject.GetComponent<BattleAudioSourceView>();
                                    audioView.HolResourcePool = HolResourcePool.Instance;
                                    audioView.StaticSoundFx = staticSoundFx;
                                    audioView.Refresh();
                                    audioView.Play(false);
                                    audioSourceList.AudioSources.Add(audioView);
                                }
                                else
                                {
                                    HolResourcePool.Instance.Release(audioGameObject);
                                }
                            }
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Marks the list Stopped so pool callbacks still pending from StartAudioSources release
        /// their objects rather than play them. With sound disabled, nothing is stopped or cleared.
        /// </summary>
        private static void StopAudioSources(BattleAudioSourceViewList audioSourceList)
        {
            if (UserSettings.Instance.Settings.SfxEnabled)
            {
                foreach (BattleAudioSourceView battleAudioSource in audioSourceList.AudioSources)
                {
                    battleAudioSource.Stop(false);
                }

                audioSourceList.AudioSources.Clear();
                audioSourceList.Stopped = true;
            }
        }
    }
}
