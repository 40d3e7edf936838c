/*
 * Presents a simulated battle character to the Unity scene by overriding the base simulation
 * hooks. Most overrides first run the base logic, then hand a lambda to
 * ThreadHelper.DispatchOnMainThread that raises a matching strange signal for listeners. The
 * constructor creates every signal up front, so listeners can bind before any event occurs.
 * Assigning gameObject caches its transform and indexes child transforms by name for
 * GetBoneTransform. Scaling is split between two places. CharacterScaleStart records the source
 * and target scales. Update eases localScale toward the target each tick and feeds the result back
 * into Scale, Height, ProjectileOffset and Radius.
 */
namespace mastermind.hol.battle {
    using mastermind.core.util;
    using mastermind.hol.battlesim.model;
    using mastermind.hol.common;
    using mastermind.hol.gamedata.models.animation;
    using mastermind.hol.gamedata.models.battle;
    using mastermind.hol.gamedata.models.localization;
    using mastermind.gamedata.util;
    using Assets.scripts.mastermind.hol.common;
    using System;
    using System.Collections.Generic;
    using strange.extensions.signal.impl;
    using UnityEngine;
    
    public class HolBattleCharacter : BattleCharacter, IHolBattleCharacter, IBattleCharacter
    {
        /// <summary>
        /// Cached when gameObject is assigned, and read by the scaling code in CharacterScaleStart
        /// and Update.
        /// </summary>
        private Transform _gameObjectTransform;
        private GameObject _gameObject;
        /// <summary>
        /// Holds the Scale seen at the first CharacterScaleStart; zero means it has not been
        /// captured yet. It is only captured while still zero, so every scale percent is relative
        /// to this first value.
        /// </summary>
        private float _originalScale;
        /// <summary>
        /// Start and end of the current scale tween, blended by Update.
        /// </summary>
        private Vector3 _srcCharacterScale;
        private Vector3 _destCharacterScale;
        /// <summary>
        /// Tween length in seconds. Update runs the tween only while the elapsed time below it is
        /// smaller, so the default zeros mean no scaling.
        /// </summary>
        private float _affixScalingDuration;
        private float _currentScalingTime;
        /// <summary>
        /// Child transforms keyed by name. The map is created on the first non-null gameObject
        /// assignment, so GetBoneTransform and RefreshBonesList need a game object set first.
        /// </summary>
        private Dictionary<string, Transform> _bones;

        /// <summary>
        /// Creates every signal here, so listeners can add handlers as soon as the character exists
        /// and no dispatch finds a null signal.
        /// </summary>
        public HolBattleCharacter()
            : base()
        {
            CastStartCharacterSignal = new Signal<IHolBattleCharacter, Vector3, IBattleSkill>();
            CastCompleteCharacterSignal = new Signal<IHolBattleCharacter, IBattleSkill>();
            ChannelStartCharacterSignal = new Signal<IBattleSkill>();
            ChannelCompleteCharacterSignal = new Signal<IBattleSkill>();
            animationStartSignal = new Signal<IHolBattleCharacter, Vector3, CharacterAnimationRequest>();
            animationStopSignal = new Signal<IHolBattleCharacter, uint>();
            AudioSfxStartSignal = new Signal<IHolBattleCharacter, List<IStaticSoundFx>, uint>();
            AudioSfxStopSignal = new Signal<IHolBattleCharacter, uint>();
            MoveCharacterStartSignal = new Signal<IHolBattleCharacter, UnityEngine.Vector3>();
            MoveCharacterCompleteSignal = new Signal<IHolBattleCharacter>();
            killCharacterSignal = new Signal<IHolBattleCharacter>();
            idleCharacterSignal = new Signal<IHolBattleCharacter>();
            chargeCharacterSignal = new Signal<IHolBattleCharacter, UnityEngine.Vector3, float>();
            floatyTextSignal = new Signal<IHolBattleCharacter, FloatyTextType, string, string>();

            characterTargetedSignal = new Signal();
            characterUntargetedSignal = new Signal();

            OnHeroSelectedSignal = new Signal<IHolBattleCharacter>();
            OnHeroUnselectedSignal = new Signal<IHolBattleCharacter>();
            ReanimateSignal = new Signal<IHolBattleCharacter>();
            OnAutoAttackTargetChanged = new Signal<IHolBattleCharacter>();
            RotateCharacterSignal = new Signal<IHolBattleCharacter, UnityEngine.Vector3, float>();
            CharacterSpawnStartSignal = new Signal();
            CharacterSpawnCompleteSignal = new Signal();
        }

        public GameObject gameObject {
            get {
                return _gameObject;
            }
            // Assigning null only clears the reference; the cached transform and bone map from the
            // previous object stay as they were.
            set {
                _gameObject = value;

                if(_gameObject != null) {
                    _gameObjectTransform = _gameObject.transform;
                    // Reusing the map and clearing it drops the previous object's bones before the
                    // new hierarchy is indexed.
                    if(_bones == null) {
                        _bones = new Dictionary<string, Transform>();
                    }
                    else {
                        _bones.Clear();
                    }

                    RefreshBonesList();
                }
            }
        }

        /// <summary>
        /// Indexes the game object's transforms by name, including the root's own transform as
        /// GetComponentsInChildren returns it. On duplicate names the first transform returned
        /// keeps the slot and later ones are skipped. It adds without clearing, so calling it again
        /// only picks up names not yet present.
        /// </summary>
        public void RefreshBonesList() {
            Transform[] transforms = _gameObject.GetComponentsInChildren<Transform>();
            if(transforms != null) {
                for(int i = 0; i < transforms.Length; ++i) {
                    if(!_bones.ContainsKey(transforms[i].name)) {
                        _bones.Add(transforms[i].name, transforms[i]);
                    }
                }
            }
        }

        public Signal<IHolBattleCharacter, Vector3, CharacterAnimationRequest> animationStartSignal { get; private set; }
        public Signal<IHolBattleCharacter, uint> animationStopSignal { get; private set; }
        public Signal<IHolBattleCharacter, List<IStaticSoundFx>, uint> AudioSfxStartSignal { get; private set; }
        public Signal<IHolBattleCharacter, uint> AudioSfxStopSignal { get; private set; }
        public Signal<IHolBattleCharacter, UnityEngine.Vector3> MoveCharacterStartSignal { get; private set; }
        public Signal<IHolBattleCharacter> MoveCharacterCompleteSignal { get; private set; }
        public Signal<IHolBattleCharacter> killCharacterSignal { get; private set; }
        public Signal<IHolBattleCharacter> idleCharacterSignal { get; private set; }
        public Signal<IHolBattleCharacter, Vector3, IBattleSkill> CastStartCharacterSignal { get; private set; }
        public Signal<IHolBattleCharacter, IBattleSkill> CastCompleteCharacterSignal { get; private set; }
        public Signal<IBattleSkill> ChannelStartCharacterSignal { get; private set; }
        public Signal<IBattleSkill> ChannelCompleteCharacterSignal { get; private set; }
        public Signal<IHolBattleCharacter, UnityEngine.Vector3, float> chargeCharacterSignal { get; private set; }
        public Signal<IHolBattleCharacter, FloatyTextType, string, string> floatyTextSignal { get; private set; }
        public Signal characterTargetedSignal { get; private set; }
        public Signal characterUntargetedSignal { get; private set; }
        public Signal CharacterSpawnCompleteSignal { get; private set; }
        public Signal CharacterSpawnStartSignal { get; private set; }
        public Signal<IHolBattleCharacter> OnHeroSelectedSignal { get; private set; }
        public Signal<IHolBattleCharacter> OnHeroUnselectedSignal { get; private set; }
        public Signal<IHolBattleCharacter> ReanimateSignal { get; private set; }
        public Signal<IHolBattleCharacter> OnAutoAttackTargetChanged { get; private set; }
        public Signal<IHolBattleCharacter, UnityEngine.Vector3, float> RotateCharacterSignal { get; private set; }

        /// <summary>
        /// Last facing point set by RotateTowards, converted to a Unity Vector3.
        /// </summary>
        public Vector3 LookTowards { get; set; }

        /// <summary>
        /// Hides the base property so health changes made through this type also raise damage or
        /// heal floaty text.
        /// </summary>
        public new long CurrentHealth {
            get {
                return base.CurrentHealth;
            }
            set {
                // Old and new values are captured in locals, so the callback shows this change
                // even if health changes again before it runs.
                long oldHealth = base.CurrentHealth;
                base.CurrentHealth = value;

                ThreadHelper.DispatchOnMainThread(() => {
                    // Dispatch damaged taken or health restored
                    float deltaHealth = (oldHealth - value);
                    // Example: 100 to 70 gives delta 30 and red text -30. 70 to 100 gives delta
                    // -30, which Ceiling and Abs turn into green +30. An unchanged value shows
                    // nothing.
                    if (deltaHealth > 0)
                    {
                        floatyTextSignal.Dispatch(this, FloatyTextType.Battle_DamageHealNumbers, string.Format("-{0}", Convert.ToInt32(Math.Ceiling(deltaHealth))), "content_label_red");
                    }
                    else if (deltaHealth < 0)
                    {
                        floatyTextSignal.Dispatch(this, FloatyTextType.Battle_DamageHealNumbers, string.Format("+{0}", Convert.ToInt32(Math.Abs(Math.Ceiling(deltaHealth)))), "content_label_green");
                    }
                });
            }
        }

        /// <summary>
        /// Death is recorded by the base class before listeners are told through
        /// killCharacterSignal.
        /// </summary>
        public override void CharacterDied() {
            base.CharacterDied();

            ThreadHelper.DispatchOnMainThread(() => {
                killCharacterSignal.Dispatch(this);
            });
        }

        /// <summary>
        /// The simulation position is stored at once. The scene transform follows only when the
        /// dispatched callback runs, and is skipped if no game object is attached by then.
        /// </summary>
        public new MMVector3 Position {
            get {
                return base.Position;
            }
            set {
                base.Position = value;

                ThreadHelper.DispatchOnMainThread(() => {
                    if(gameObject != null) {
                        gameObject.transform.position = MMVector3.ToVector3(value);
                    }
                });
            }
        }

        /// <summary>
        /// Signals fire only on an actual change, so setting the same value twice raises nothing.
        /// </summary>
        public new bool IsSelected {
            get {
                return base.IsSelected;
            }
            set {
                if(base.IsSelected != value) {
                    base.IsSelected = value;

                    if(value) {
                        ThreadHelper.DispatchOnMainThread(() => {
                            OnHeroSelectedSignal.Dispatch(this);
                        });
                    }
                    else {
                        ThreadHelper.DispatchOnMainThread(() => {
                            OnHeroUnselectedSignal.Dispatch(this);
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Listeners hear of reanimation only after the base revive logic has run.
        /// </summary>
        public override void Reanimate() {
            base.Reanimate();

            ThreadHelper.DispatchOnMainThread(() => {
                ReanimateSignal.Dispatch(this);
            });
        }

        /// <summary>
        /// Returns null for an unknown name instead of throwing. Bones are looked up by the exact
        /// transform name captured by RefreshBonesList.
        /// </summary>
        public Transform GetBoneTransform(string boneName) {
            if(_bones.ContainsKey(boneName)) {
                return _bones[boneName];
            }
            return null;
        }

        /// <summary>
        /// LookTowards is stored before dispatch, but the callback reads LookTowards and
        /// RotateSpeed when it runs. If another rotation is made in between, listeners see the
        /// newer values.
        /// </summary>
        public override void RotateTowards(MMVector3 lookTowards) {
            base.RotateTowards(lookTowards);
            LookTowards = MMVector3.ToVector3(lookTowards);

            ThreadHelper.DispatchOnMainThread(() => {
                RotateCharacterSignal.Dispatch(this, LookTowards, RotateSpeed);
            });
        }

        /// <summary>
        /// On a real change the order is: queue the change signal with the new target, untarget the
        /// old one while it is still the base value, store the new one, then mark it targeted.
        /// Assigning null just untargets the old target.
        /// </summary>
        public new IBattleCharacter AutoAttackTarget {
            get {
                return base.AutoAttackTarget;
            }
            set {
                if(value != base.AutoAttackTarget) {
                    ThreadHelper.DispatchOnMainThread(() => {
                        OnAutoAttackTargetChanged.Dispatch((IHolBattleCharacter)value);
                    });
                    // Untarget previous target
                    if(base.AutoAttackTarget != null && base.AutoAttackTarget != value) {
                        base.AutoAttackTarget.CharacterUntargeted();
                    }

                    base.AutoAttackTarget = value;

                    if (value != null) {
                        value.CharacterTargeted();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the id chosen by the base class. The same id goes into the request, so a later
        /// CharacterAnimationStop with that id can be matched by listeners.
        /// </summary>
        public override uint CharacterAnimationStart(MMVector3 target, string name, Func<float> animationSpeed, int priority) {
            uint animationId = base.CharacterAnimationStart(target, name, animationSpeed, priority);

            ThreadHelper.DispatchOnMainThread(() => {
                animationStartSignal.Dispatch(this, MMVector3.ToVector3(target), new CharacterAnimationRequest()
                {
                    AnimationId = animationId,
                    AnimationSpeed = animationSpeed,
                    Name = name,
                    Priority = priority
                }
                );
            });

            return animationId;
        }

        public override void CharacterAnimationStop(uint animationId) {
            base.CharacterAnimationStop(animationId);

            ThreadHelper.DispatchOnMainThread(() => {
                animationStopSignal.Dispatch(this, animationId);
            });
        }

        /// <summary>
        /// As with animations, the base sound id is returned to the caller and sent with the start
        /// signal, so CharacterSoundFxStop can name the same effects.
        /// </summary>
        public override uint CharacterSoundFxStart(List<IStaticSoundFx> sfxList) {
            uint sfxId = base.CharacterSoundFxStart(sfxList);
            ThreadHelper.DispatchOnMainThread(() => {
                AudioSfxStartSignal.Dispatch(this, sfxList, sfxId);
            });

            return sfxId;
        }

        public override void CharacterSoundFxStop(uint sfxId) {
            base.CharacterSoundFxStop(sfxId);
            ThreadHelper.DispatchOnMainThread(() => {
                AudioSfxStopSignal.Dispatch(this, sfxId);
            });
        }

        /// <summary>
        /// Only records tween parameters; Update does the resizing. scalePercent multiplies the
        /// original scale, not the current one. With original 2 and percent 1.5, the target is 3 on
        /// every axis, tweened from whatever localScale is when the callback runs, over duration
        /// seconds.
        /// </summary>
        public override void CharacterScaleStart(float scalePercent, double duration) {
            base.CharacterScaleStart(scalePercent, duration);

            ThreadHelper.DispatchOnMainThread(() => {
                if(_originalScale == 0) {
                    _originalScale = this.Scale;
                }
                _srcCharacterScale = _gameObjectTransform.localScale;
                _destCharacterScale = Vector3.one * (scalePercent * _originalScale);
                _affixScalingDuration = (float)duration;
                // Resetting the elapsed time restarts the tween even if one is already in
                // progress.
                _currentScalingTime = 0;
            });
        }

        /// <summary>
        /// Runs directly rather than through the dispatcher. It restarts the tween with the last
        /// duration, easing from the source scale recorded at the last start back to the original
        /// scale. If no original scale has been captured yet, the target stays unchanged.
        /// </summary>
        public override void CharacterScaleStop() {
            base.CharacterScaleStop();

            _currentScalingTime = 0;
            if(_originalScale > 0) {
                _destCharacterScale = Vector3.one * _originalScale;
            }
        }

        public override void CharacterMoveStart(MMVector3 destination) {
            base.CharacterMoveStart(destination);

            ThreadHelper.DispatchOnMainThread(() => {
                MoveCharacterStartSignal.Dispatch(this, MMVector3.ToVector3(destination));
            });
        }

        public override void CharacterMoveComplete() {
            base.CharacterMoveComplete();
            ThreadHelper.DispatchOnMainThread(() => {
                MoveCharacterCompleteSignal.Dispatch(this);
            });
        }

        /// <summary>
        /// Instant casts, with a cast time of zero or less, raise no start signal.
        /// </summary>
        public override void CharacterCastStart(MMVector3 target, IBattleSkill battleSkill, double now) {
            base.CharacterCastStart(target, battleSkill, now);

            ThreadHelper.DispatchOnMainThread(() => {
                if(battleSkill.CastTimeSeconds() > 0) {
                    CastStartCharacterSignal.Dispatch(this, MMVector3.ToVector3(target), battleSkill);
                }
            });
        }

        public override void CharacterCastComplete(IBattleSkill battleSkill, double now) {
            base.CharacterCastComplete(battleSkill, now);

            ThreadHelper.DispatchOnMainThread(() => {
                // Floaty text with the localized skill name appears only for activatable skills
                // that are effectively instant, with cast and channel times both below
                // Single.Epsilon. The complete signal follows in every case.
                if(battleSkill.Skill.StaticSkill.IsActivatable && battleSkill.CastTimeSeconds() < Single.Epsilon && battleSkill.Skill.StaticSkill.ChannelingTimeSeconds < Single.Epsilon) {
                    floatyTextSignal.Dispatch(this, FloatyTextType.Battle_CastSkillText, LocalizationModel.Instance.Get(battleSkill.Skill.DisplayName), string.Empty);
                }
                CastCompleteCharacterSignal.Dispatch(this, battleSkill);
            });
        }

        /// <summary>
        /// Skills without a positive channel time raise neither channel signal, so start and
        /// complete stay paired.
        /// </summary>
        public override void CharacterChannelingStart(IBattleSkill battleSkill) {
            base.CharacterChannelingStart(battleSkill);

            ThreadHelper.DispatchOnMainThread(() => {
                if(battleSkill.Skill.StaticSkill.ChannelingTimeSeconds > 0) {
                    ChannelStartCharacterSignal.Dispatch(battleSkill);
                }
            });
        }

        public override void CharacterChannelingComplete(IBattleSkill battleSkill) {
            base.CharacterChannelingComplete(battleSkill);

            ThreadHelper.DispatchOnMainThread(() => {
                if(battleSkill.Skill.StaticSkill.ChannelingTimeSeconds > 0) {
                    ChannelCompleteCharacterSignal.Dispatch(battleSkill);
                }
            });
        }

        public override void CharacterCharge(MMVector3 target, float chargeSpeed) {
            base.CharacterCharge(target, chargeSpeed);

            ThreadHelper.DispatchOnMainThread(() => {
                chargeCharacterSignal.Dispatch(this, MMVector3.ToVector3(target), chargeSpeed);
            });
        }

        public override void CharacterIdle() {
            base.CharacterIdle();

            ThreadHelper.DispatchOnMainThread(() => {
                idleCharacterSignal.Dispatch(this);
            });
        }

        /// <summary>
        /// Only one knockback id is held. A second knockback before completion overwrites it, and
        /// completion then stops only the latest animation.
        /// </summary>
        private uint knockbackAnimId;
        public override void CharacterKnockback() {
            base.CharacterKnockback();

            // Goes through this class's CharacterAnimationStart, so listeners get the usual start
            // signal. Speed is fixed at 1 and priority at 1001, with the name taken from the
            // Knockback enum value via TitleCaseToKey.
            knockbackAnimId = CharacterAnimationStart(Position, CharacterAnimationType.Knockback.ToString().TitleCaseToKey(), () => { return 1; }, 1001);
        }

        public override void CharacterKnockbackComplete() {
            base.CharacterKnockbackComplete();
            CharacterAnimationStop(knockbackAnimId);
        }

        /// <summary>
        /// The floaty text is dispatched for the caster, not for this character. A caster that is
        /// not a HolBattleCharacter is passed as null. The text is shown only when the effect's
        /// static data enables miss text.
        /// </summary>
        public override void CharacterEffectMissed(LeveledEffect effect, IBattleCharacter caster) {
            base.CharacterEffectMissed(effect, caster);

            if (effect.StaticEffect.ShowMissFloatyText)
            {
                ThreadHelper.DispatchOnMainThread(() =>
                {
                    floatyTextSignal.Dispatch(caster as HolBattleCharacter, FloatyTextType.Battle_Miss,
                        LocalizationModel.Instance.Get("BATTLE_MISS"), string.Empty);
                });
            }
        }

        /// <summary>
        /// Same pattern as misses, gated by the resist flag and using the BATTLE_RESIST
        /// localization key.
        /// </summary>
        public override void CharacterEffectResisted(LeveledEffect effect, IBattleCharacter caster)
        {
            base.CharacterEffectResisted(effect, caster);

            if (effect.StaticEffect.ShowResistFloatyText)
            {
                ThreadHelper.DispatchOnMainThread(() =>
                {
                    floatyTextSignal.Dispatch(caster as HolBattleCharacter, FloatyTextType.Battle_Resist,
                        LocalizationModel.Instance.Get("BATTLE_RESIST"), string.Empty);
                });
            }
        }

        /// <summary>
        /// Same pattern again for critical hits, gated by ShowCriticalFloatyText and using
        /// BATTLE_CRITICAL.
        /// </summary>
        public override void CharacterReceivedCriticalEffect(LeveledEffect effect, IBattleCharacter caster)
        {
            base.CharacterReceivedCriticalEffect(effect, caster);

            if (effect.StaticEffect.ShowCriticalFloatyText)
            {
                ThreadHelper.DispatchOnMainThread(() =>
                {
                    floatyTextSignal.Dispatch(caster as HolBattleCharacter, FloatyTextType.Battle_Crit,
                        LocalizationModel.Instance.Get("BATTLE_CRITICAL"), string.Empty);
                });
            }
        }

        /// <summary>
        /// The AutoAttackTarget setter calls this on the new target, and calls CharacterUntargeted
        /// on the old one.
        /// </summary>
        public override void CharacterTargeted() {
            base.CharacterTargeted();

            ThreadHelper.DispatchOnMainThread( () => {
			    characterTargetedSignal.Dispatch();
            });
        }

        public override void CharacterUntargeted() {
            base.CharacterUntargeted();

            ThreadHelper.DispatchOnMainThread(() => {
			    characterUntargetedSignal.Dispatch();
            });
        }

        /// <summary>
        /// Spawn signals carry no arguments, so a listener must bind to this particular character's
        /// signal to know which one spawned.
        /// </summary>
        public override void CharacterSpawnStart() {
            base.CharacterSpawnStart();

            ThreadHelper.DispatchOnMainThread(() => {
                CharacterSpawnStartSignal.Dispatch();
            });
        }

        public override void CharacterSpawnComplete() {
            base.CharacterSpawnComplete();

            ThreadHelper.DispatchOnMainThread(() => {
                    CharacterSpawnCompleteSignal.Dispatch();
                });
        }

        /// <summary>
        /// Each tick adds deltaSeconds to the elapsed time, clamped to the duration so the last
        /// step lands exactly on the target. The (time, 0, 1, duration) arguments turn this into an
        /// eased fraction from 0 to 1.
        /// </summary>
        public override void Update(double now, double deltaSeconds) {
            base.Update(now, deltaSeconds);

            if(_currentScalingTime < _affixScalingDuration) {
                // Do Scaling
                _currentScalingTime = Math.Min(_affixScalingDuration, _currentScalingTime + (float)deltaSeconds);
                float pct = (float)(TweenFunctions.QuartEaseOut(_currentScalingTime, 0, 1, _affixScalingDuration));

                // The callback re-reads the shared source and target fields when it runs. It then
                // takes Scale from the x axis and rescales Height, ProjectileOffset and Radius
                // from the character's base values, so all four follow the visual size. Example:
                // reaching a target of 3 gives Scale 3 and a Height three times ScaledHeight.
                ThreadHelper.DispatchOnMainThread(() => {
                    if(_gameObjectTransform != null) {
                        _gameObjectTransform.localScale = Vector3.Lerp(_srcCharacterScale, _destCharacterScale, pct);
                        this.Scale = _gameObjectTransform.localScale.x;
                        base.Height = this.Scale * character.ScaledHeight;
                        base.ProjectileOffset = this.Scale * character.ProjectileOffset;
                        this.Radius = this.Scale * character.ScaledRadius;
                    }
                });
            }
        }
    }
}
